using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Telrelor.Scada.SiteNotifications
{
    /// <summary>
    /// Static wrappers over the native site notification functions. Server names go to native code
    /// as ANSI strings (LPStr), and users, messages, URLs and error text as UTF-16 (LPWStr).
    /// </summary>
    public class SiteNotifications
    {
        /// <summary>
        /// Retrieve the value of the disable registry key.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <returns>Returns true, if the site notifications is allowed, otherwise - false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Get_UnManned([MarshalAs(UnmanagedType.LPStr)] string server);

        /// <summary>
        /// Sets the value of the disable registry key.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="isAllowed">True to enables site notifications;
        /// false to disable them. </param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Set_UnManned([MarshalAs(UnmanagedType.LPStr)] string server, [In] bool isAllowed);

        /// <summary>
        /// Retrieve the value of the timeout registry key.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <returns>Returns the registry value, rounding up to the nearest second.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern uint Site_Notification_Get_Timeout([MarshalAs(UnmanagedType.LPStr)] string server);

        /// <summary>
        /// Sets the value of the timeout registry key.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="timeoutSecs">Number of seconds after which recipients will begin receiving
        /// site notifications.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Set_Timeout([MarshalAs(UnmanagedType.LPStr)] string server, [In] uint timeoutSecs);

        /// <summary>
        /// Retrieve the list of site notification users.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="pszUserList">List of users.</param>
        /// <param name="dwUserListSize">Actual size of user list.</param>
        /// <param name="pszError">Error message.</param>
        /// <param name="dwErrorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Get_User_List([MarshalAs(UnmanagedType.LPStr)] string server,
            [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszUserList, [In, Out] ref uint lpdwUserListSize, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError, [In] uint dwErrorMessageSize);

        /// <summary>
        /// Store the list of site notification users.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="userList">List of  users.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Set_User_List([MarshalAs(UnmanagedType.LPStr)] string server,
            [MarshalAs(UnmanagedType.LPWStr)] string lpszUserList, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError, [In] uint dwErrorMessageSize);

        /// <summary>
        /// Determine if the Site Notification service is available on the specified server.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="lpszError">Error message.</param>
        /// <param name="dwErrorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Is_Available([MarshalAs(UnmanagedType.LPStr)] string server,
            [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError, [In] uint dwErrorMessageSize);

        /// <summary>
        /// Send a notification.
        /// </summary>
        /// <param name="pszServer">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="pszUser">The name of the user the notification is being sent to.</param>
        /// <param name="pszMessage">Notification message.</param>
        /// <param name="pszURL">URL to launch (if any) when the notification message is clicked.</param>
        /// <param name="nTimeoutSecs">Seconds to wait before determining that the user is offline. A value of 0 will simply
        /// allow this function to return immediately to the calling thread (no waiting for a response)</param>
        /// <param name="lpszError">Error message.</param>
        /// <param name="dwErrorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Send_Notification([MarshalAs(UnmanagedType.LPStr)] string pszServer,
            [MarshalAs(UnmanagedType.LPWStr)] string pszUser, [MarshalAs(UnmanagedType.LPWStr)] string pszMessage,
            [MarshalAs(UnmanagedType.LPWStr)] string pszURL, [In] uint nTimeoutSecs, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError, [In] uint dwErrorMessageSize);

        /// <summary>
        /// Check for a site notification response.
        /// </summary>
        /// <param name="pszServer">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="pszUser">The name of the user the notification is being sent to.</param>
        /// <param name="lpszError">Error message.</param>
        /// <param name="dwErrorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Check_For_Response([MarshalAs(UnmanagedType.LPStr)] string pszServer,
            [MarshalAs(UnmanagedType.LPWStr)] string pszUser, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszResponse, [In] uint dwResponseSize, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError, [In] uint dwErrorMessageSize);

        /// <summary>
        /// Cancel all notifications sent from this server.
        /// </summary>
        /// <param name="lpszUser">User or ALL.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Cancel_Notifications([MarshalAs(UnmanagedType.LPWStr)] string lpszUser);

        /// <summary>
        /// Send the site notification chat invitation.
        /// </summary>
        /// <param name="pszServer">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="pszUser">The name of the user the chat invitation is being sent to.</param>
        /// <param name="pszOfflineUserList">List of users that are not logged in.</param>
        /// <param name="pszURL">URL to launch when the notification message is clicked.</param>
        /// <param name="lpszError">Error message.</param>
        /// <param name="dwErrorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Send_Chat_Invitation([MarshalAs(UnmanagedType.LPStr)] string pszServer,
            [MarshalAs(UnmanagedType.LPWStr)] string pszUser, [MarshalAs(UnmanagedType.LPWStr)] string pszOfflineUserList,
            [MarshalAs(UnmanagedType.LPWStr)] string pszURL, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError, [In] uint dwErrorMessageSize);

        /// <summary>
        /// Convert a URL to a site notification shortcut.
        /// </summary>
        /// <param name="pszURL">A pointer to a null-terminated string that contains the URL. This cannot be NULL.</param>
        /// <param name="lpszShortcut">Shortcut that can be passed to Shortcut_To_URL.</param>
        /// <param name="dwShortcutSize">Size of the shortcut buffer.</param>
        /// <param name="lpszError">Error message.</param>
        /// <param name="dwErrorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_URL_To_Shortcut([MarshalAs(UnmanagedType.LPWStr)] string pszURL,
            [In, Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder lpszShortcut, [In] uint dwShotcutSize, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError, [In] uint dwErrorMessageSize);

        /// <summary>
        /// Convert a site notification shortcut to a URL.
        /// </summary>
        /// <param name="pszShortcut">Shortcut to convert.</param>
        /// <param name="lpszURL">URL that can be opened in the built in SiteNotify browser.</param>
        /// <param name="dwURLSize">Size of the URL buffer.</param>
        /// <param name="lpszError">Error message.</param>
        /// <param name="dwErrorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Site_Notification_Shortcut_To_URL([MarshalAs(UnmanagedType.LPStr)] string pszShortcut,
            [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszURL, [In, Out] ref uint lpdwURLSize, [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError, [In] uint dwErrorMessageSize);


        /// <summary>
        /// Retrieve the value of the disable registry key.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <returns>Returns true, if the site notifications is allowed, otherwise - false.</returns>
        public static bool SiteNotificationGetUnManned(string server)
        {
            // No exception handling here: if loading the library or finding the entry point fails,
            // the exception reaches the caller.
            return Site_Notification_Get_UnManned(server);
        }

        /// <summary>
        /// Sets the value of the disable registry key.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="isAllowed">True to enables site notifications;
        /// false to disable them. </param>
        /// <returns>if operation is successfully - true, otherwise - false.</returns>
        public static bool SiteNotificationSetUnManned(string server, bool isAllowed)
        {
            return Site_Notification_Set_UnManned(server, isAllowed);
        }

        /// <summary>
        /// Retrieve the value of the timeout registry key.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <returns>Returns the registry value, rounding up to the nearest second.</returns>
        public static uint SiteNotificationGetTimeout(string server)
        {
            return Site_Notification_Get_Timeout(server);
        }

        /// <summary>
        /// Retrieve the list of site notification users.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="userList">List of users.</param>
        /// <param name="resultSize">Actual size of user list.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationGetUserList(string server, ref string userList, ref uint resultSize, ref string errorMessage, uint errorMessageSize)
        {
            bool result = false;
            // Each buffer gets one extra character of capacity for the terminating null. A size
            // above int.MaxValue makes Convert.ToInt32 throw before the native call.
            StringBuilder lpszError = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);
            StringBuilder lpszUserList = new StringBuilder(Convert.ToInt32(resultSize) + 1);

            try
            {
                // resultSize is passed by reference, so the caller's value is replaced by whatever
                // size the native side writes back.
                result = Site_Notification_Get_User_List(server, lpszUserList, ref resultSize, lpszError, errorMessageSize);
            }
            catch (TypeLoadException ex)
            {
                lpszError.Append(ex.Message);
            }
            catch (BadImageFormatException ex)
            {
                lpszError.Append(ex.Message);
            }

            // The output strings are read even after a failure or a caught exception; after a
            // caught exception the error holds its message and the user list is empty.
            errorMessage = lpszError.ToString();
            userList = lpszUserList.ToString();

            return result;
        }

        /// <summary>
        /// Store the list of site notification users.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="userList">List of  users.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationSetUserList(string server, string userList, ref string errorMessage, uint errorMessageSize)
        {
            bool result = false;
            StringBuilder lpszError = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);

            try
            {
                // userList is sent as a UTF-16 string.
                result = Site_Notification_Set_User_List(server, userList, lpszError, errorMessageSize);
            }
            catch (TypeLoadException ex)
            {
                ex.Message.ToString();
            }
            catch (BadImageFormatException ex)
            {
                ex.Message.ToString();
            }

            // After a caught load exception, errorMessage is empty and the result is false, so an
            // empty message does not mean success.
            errorMessage = lpszError.ToString();

            return result;
        }

        /// <summary>
        /// Sets the value of the timeout registry key.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="timeoutSecs">Number of seconds after which recipients will begin receiving
        /// site notifications.</param>
        /// <returns>if operation is successfully - true, otherwise - false.</returns>
        public static bool SiteNotificationSetTimeout(string server, uint timeoutSecs)
        {
            // No exception handling here: load and entry-point failures reach the caller.
            return Site_Notification_Set_Timeout(server, timeoutSecs);
        }

        /// <summary>
        /// Determine if the Site Notification service is available on the specified server.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationIsAvailable(string server, ref string errorMessage, uint errorMessageSize)
        {
            bool result = false;
            StringBuilder lpszError = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);

            try
            {
                result = Site_Notification_Is_Available(server, lpszError, errorMessageSize);
            }
            catch (TypeLoadException ex)
            {
                ex.Message.ToString();
            }
            catch (BadImageFormatException ex)
            {
                ex.Message.ToString();
            }

            errorMessage = lpszError.ToString();

            return result;
        }

        /// <summary>
        /// Send a notification.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="user">The name of the user the notification is being sent to.</param>
        /// <param name="message">Notification message.</param>
        /// <param name="url">URL to launch (if any) when the notification message is clicked.</param>
        /// <param name="timeoutSecs">Seconds to wait before determining that the user is offline. A value of 0 will simply
        /// allow this function to return immediately to the calling thread (no waiting for a response)</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationSendNotification(string server, string user, string message, string url, uint timeoutSecs,
            ref string errorMessage, uint errorMessageSize)
        {
            bool result = false;
            StringBuilder lpszError = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);

            try
            {
                // timeoutSecs is passed unchanged. Per the native contract described above, 0
                // makes the call return without waiting for a response.
                result = Site_Notification_Send_Notification(server, user, message, url, timeoutSecs, lpszError, errorMessageSize);
            }
            catch (TypeLoadException ex)
            {
                lpszError.Append(ex.Message);
            }
            catch (BadImageFormatException ex)
            {
                lpszError.Append(ex.Message);
            }

            errorMessage = lpszError.ToString();

            return result;
        }

        /// <summary>
        /// Check for a site notification response.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="user">The name of the user the notification is being sent to.</param>
        /// <param name="repsonse">Response.</param>
        /// <param name="responseSize">Size of response buffer</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationCheckForResponse(string server, string user, ref string repsonse, uint responseSize, 
            ref string errorMessage, uint errorMessageSize)
        {
            bool result = false;
            StringBuilder lpszError = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);
            StringBuilder pszResponse = new StringBuilder(Convert.ToInt32(responseSize) + 1);

            try
            {
                // Only responseSize characters are offered to the native side, while the buffer
                // has one more for the terminator.
                result = Site_Notification_Check_For_Response(server, user, pszResponse, responseSize, lpszError, errorMessageSize);
            }
            catch (TypeLoadException ex)
            {
                ex.Message.ToString();
            }
            catch (BadImageFormatException ex)
            {
                ex.Message.ToString();
            }

            errorMessage = lpszError.ToString();

            // The response buffer is copied out even when the call fails.
            repsonse = pszResponse.ToString();

            return result;
        }

        /// <summary>
        /// Cancel all notifications sent from this server.
        /// </summary>
        /// <param name="user">User or ALL.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationCancelNotifications(string user)
        {
            // No exception handling here: load and entry-point failures reach the caller.
            return Site_Notification_Cancel_Notifications(user);
        }

        /// <summary>
        /// Send the site notification chat invitation.
        /// </summary>
        /// <param name="server">Server name. This parameter should be NULL on a Web Control System.</param>
        /// <param name="user">The name of the user the chat invitation is being sent to.</param>
        /// <param name="offlineUserList">List of users that are not logged in.</param>
        /// <param name="url">URL to launch when the notification message is clicked.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationSendChatInvitation(string server, string user, string offlineUserList, string url, 
            ref string errorMessage, uint errorMessageSize)
        {
            bool result = false;
            StringBuilder lpszError = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);

            try
            {
                result = Site_Notification_Send_Chat_Invitation(server, user, offlineUserList, url, lpszError, errorMessageSize);
            }
            catch (TypeLoadException ex)
            {
                ex.Message.ToString();
            }
            catch (BadImageFormatException ex)
            {
                ex.Message.ToString();
            }

            errorMessage = lpszError.ToString();

            return result;
        }

        /// <summary>
        /// Convert a URL to a site notification shortcut.
        /// </summary>
        /// <param name="URL">A pointer to a null-terminated string that contains the URL. This cannot be NULL.</param>
        /// <param name="shortcut">Shortcut that can be passed to Shortcut_To_URL.</param>
        /// <param name="shortcutSize">Size of the shortcut buffer.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationURLToShortcut(string URL, ref string shortcut, uint shortcutSize, ref string errorMessage, uint errorMessageSize)
        {
            bool result = false;
            StringBuilder lpszError = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);
            StringBuilder shortcutTmp = new StringBuilder(Convert.ToInt32(shortcutSize) + 1);

            try
            {
                // The shortcut buffer is marshalled as ANSI (LPStr), unlike the UTF-16 error
                // buffer.
                result = Site_Notification_URL_To_Shortcut(URL, shortcutTmp, shortcutSize, lpszError, errorMessageSize);
            }
            catch (TypeLoadException ex)
            {
                ex.Message.ToString();
            }
            catch (BadImageFormatException ex)
            {
                ex.Message.ToString();
            }

            errorMessage = lpszError.ToString();

            shortcut = shortcutTmp.ToString();

            return result;
        }

        /// <summary>
        /// Convert a site notification shortcut to a URL.
        /// </summary>
        /// <param name="shortcut">Shortcut to convert.</param>
        /// <param name="URL">URL that can be opened in the built in SiteNotify browser.</param>
        /// <param name="urlSize">Size of the URL buffer.</param>
        /// <param name="errorMessage">Error message.</param>
        /// <param name="errorMessageSize">Size of the error buffer.</param>
        /// <returns>true on success, otherwise false.</returns>
        public static bool SiteNotificationShortcutToURL(string shortcut, ref string URL, ref uint urlSize, ref string errorMessage, uint errorMessageSize)
        {
            bool result = false;
            StringBuilder lpszError = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);
            // When the caller passes a null URL, no buffer is allocated and native code receives a
            // null pointer. urlSize is still passed by reference and may be updated.
            StringBuilder urlTmp= URL == null ? null : new StringBuilder(Convert.ToInt32(urlSize) + 1);

            try
            {
                result = Site_Notification_Shortcut_To_URL(shortcut, urlTmp, ref urlSize, lpszError, errorMessageSize);
            }
            catch (TypeLoadException ex)
            {
                ex.Message.ToString();
            }
            catch (BadImageFormatException ex)
            {
                ex.Message.ToString();
            }

            errorMessage = lpszError.ToString();

            // URL stays null when it came in null; otherwise it receives the buffer contents even
            // if the call failed.
            if(URL!=null)
                URL = urlTmp.ToString();

            return result;
        }
    }
}
