/*
 * Exposes the native user login list from ms_scada_native.dll: checking whether a user is logged
 * in, registering logins and logouts, and reading all entries into managed USER_LOGIN_LIST_ENTRY
 * structs. Reading runs in a fixed order: ask the native side for the list's maximum size,
 * allocate a managed array of that length, fill it from one unmanaged block in
 * OrcUserLoginListGetAll, then keep only slots whose user name was set. UserLoginListGetAllActive
 * narrows that result to users currently logged in. The class holds no state; every call goes
 * straight to the native list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Telrelor.Scada.Common;

namespace Telrelor.Scada.Login
{
    public class Login
    {        
        /// <summary>
        /// Field order and sizes must match the native entry byte for byte; ByValTStr sizes count
        /// characters including the terminator, so szUser holds up to 32 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 4)]
        public struct USER_LOGIN_LIST_ENTRY
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
            public string szUser;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
            public string szUserDesc;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
            public string szCompany;
            /// <summary>
            /// A bool field in a marshaled struct defaults to a 4-byte Win32 BOOL, so these fields
            /// take 4 bytes each in the native layout.
            /// </summary>
            public bool bLoggedIn;							// user has logged in and not yet logged out 
            public Telrelor.Scada.Common.Common.time_et login_time;	// last login time
            public bool bLoggedOut;							// user has logged out at least once
            public Telrelor.Scada.Common.Common.time_et logout_time;	// last logout time
        }

        #region Native DLL calls to unmanaged C++

        [DllImport("ms_scada_native.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern int User_Login_List_Get_Max_Size();

        [DllImport("ms_scada_native.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern bool User_Login_List_Is_User_Logged_In([MarshalAs(UnmanagedType.LPWStr)] string user);

        [DllImport("ms_scada_native.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern bool User_Login_List_Register_Logout([MarshalAs(UnmanagedType.LPWStr)] string user);

        [DllImport("ms_scada_native.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern bool User_Login_List_Register_Login([MarshalAs(UnmanagedType.LPWStr)] string user, [MarshalAs(UnmanagedType.LPWStr)] string company, [MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder lpszError, [In] uint dwErrorMessageSize);

        /// <summary>
        /// The first argument, though named user, receives the maximum entry count; the native side
        /// writes entries at the pointer and returns how many it wrote.
        /// </summary>
        [DllImport("ms_scada_native.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int User_Login_List_Get_All([MarshalAs(UnmanagedType.I4)] int user, [In, Out] IntPtr pointerUserLogList);
        
        #endregion


        public static int UserLoginListGetMaxSize()
        { return User_Login_List_Get_Max_Size(); }

        public static bool UserLoginListIsUserLoggedIn(string user)
        { return User_Login_List_Is_User_Logged_In(user); }

        public static bool UserLoginListRegisterLogout(string user)
        { return User_Login_List_Register_Logout(user); }

        /// <summary>
        /// The error buffer gets one slot beyond errorMessageSize for the terminator; errorMessage
        /// is overwritten whatever the result.
        /// </summary>
        public static bool UserLoginListRegisterLogin(string user, string company, ref string errorMessage, uint errorMessageSize)
        {
            StringBuilder errorStringBuilder = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);
            bool retVal = User_Login_List_Register_Login(user, company, errorStringBuilder, errorMessageSize);
            errorMessage = errorStringBuilder.ToString();

            return retVal;
        }

        public static List<USER_LOGIN_LIST_ENTRY> UserLoginListGetAll()
        {
            List<USER_LOGIN_LIST_ENTRY> userLogList = new List<USER_LOGIN_LIST_ENTRY>();

            // If the native maximum is 0, the array is empty and an empty list is returned.
            int maxUsers = User_Login_List_Get_Max_Size();
            USER_LOGIN_LIST_ENTRY[] userLogArray = new USER_LOGIN_LIST_ENTRY[maxUsers];

            OrcUserLoginListGetAll(maxUsers, ref userLogArray);

            foreach (var userLogEntry in userLogArray)
            {
                // Slots the native side never filled keep their default null szUser and are
                // dropped; filled entries keep their array order.
                if (userLogEntry.szUser != null)
                {
                    userLogList.Add(userLogEntry);
                }
            }

            return userLogList;
        }
        
        /// <summary>
        /// Calls UserLoginListGetAll, so it reads the whole native list on each call.
        /// </summary>
        public static List<USER_LOGIN_LIST_ENTRY> UserLoginListGetAllActive()
        {
            List<USER_LOGIN_LIST_ENTRY> userLoginListActive = new List<USER_LOGIN_LIST_ENTRY>();
            List<USER_LOGIN_LIST_ENTRY> userLoginListAll = UserLoginListGetAll();

            foreach (var userLogEntry in userLoginListAll)
            {
                // Active means logged in and not yet logged out (bLoggedIn). bLoggedOut only tells
                // that the user has logged out at least once, so a user who logged out and then
                // logged in again is active too.
                if (userLogEntry.bLoggedIn == true)
                {
                    userLoginListActive.Add(userLogEntry);
                }
            }

            return userLoginListActive;
        }

        /// <summary>
        /// Returns the count reported by the native side, or 0 when a load error is caught; entries
        /// are written into userLogList in place.
        /// </summary>
        static int OrcUserLoginListGetAll(int maxUsers, ref USER_LOGIN_LIST_ENTRY[] userLogList)
        {

            int returnValue = 0;
            // Block size is entry size × array length × 8 bytes, allocated before the call and
            // freed at the end.
            IntPtr pointerUserLogList = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(USER_LOGIN_LIST_ENTRY)) * userLogList.Length * Marshal.SizeOf(typeof(Int64)));
            try
            {

                returnValue = User_Login_List_Get_All(maxUsers, pointerUserLogList);
                // Entries sit at a stride of the marshaled struct size, so entry 2 starts at base
                // + 2 × size.
                for (int i = 0; i < returnValue; i++)
                {
                    IntPtr bufPtr = new IntPtr(pointerUserLogList.ToInt64() + (i * Marshal.SizeOf(typeof(USER_LOGIN_LIST_ENTRY)))); // Separate out each entry. 
                    userLogList[i] = (USER_LOGIN_LIST_ENTRY)Marshal.PtrToStructure(bufPtr, typeof(USER_LOGIN_LIST_ENTRY));
                }
            }
            catch (TypeLoadException exp)
            {
                // The message is read but not kept, so a load failure leaves returnValue at 0 and
                // the caller's array all defaults, which UserLoginListGetAll turns into an empty
                // list.
                exp.Message.ToString();
            }
            catch (BadImageFormatException exp)
            {
                exp.Message.ToString();
            }

            // PtrToStructure has already built managed copies, strings included, so the array no
            // longer refers to this block once it is freed.
            Marshal.FreeHGlobal(pointerUserLogList);
            return returnValue;
        }
    }
}
