using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Telrelor.Scada.Common;

namespace Telrelor.Scada.Replication {
	/// <summary>
	/// Provides access to methods in ms_scada_native.dll.
	/// </summary>
	public class Replication {

		/*	GetReplicationProductRoot

			Purpose:
				Returns the Replication installation path as a string. Used to locate Loggers and Templates directories.
			
			Original prototype:
				char* ORC Get_Replication_Product_Root(const char* pszServer);
			
			Input:		
				pszServer,		Server.
		
			Return values:										
				Product root   as a character string.
				Can be null if registry key not found.
		*/
		[DllImport("ms_scada_native.dll", EntryPoint = "Get_Replication_Product_Root", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern IntPtr Get_Replication_Product_Root([In] String pszServer);

		/// <summary>
		/// Returns the installation path for the given server, which is used to locate the Loggers
		/// and Templates directories. The result can be null.
		/// </summary>
		public static String GetReplicationProductRoot(String server) {
			// Marshal.PtrToStringAnsi returns null for a null pointer, so this yields null when
			// the native side finds no product root. The returned native string is not freed here.
			return Marshal.PtrToStringAnsi(Get_Replication_Product_Root(server));
		}

		[DllImport("ms_scada_native.dll", EntryPoint = "Orc_Get_Product_Name", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern IntPtr Orc_Get_Product_Name();

		[DllImport("ms_scada_native.dll", EntryPoint = "Get_Replication_Product_Name", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern IntPtr Get_Replication_Product_Name();

        public static String GetReplicationProductName()
        {
            // Returns null if the native side returns a null pointer.
            return Marshal.PtrToStringAnsi(Get_Replication_Product_Name());
        }
        [DllImport("ms_scada_native.dll", EntryPoint = "Is_Replication_ProductInstalled", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int Is_Replication_ProductInstalled();

        public static bool IsReplicationProductInstalled() {
            // The native function returns 0 to mean installed, so the value is inverted here. Any
            // nonzero result counts as not installed.
            if (Is_Replication_ProductInstalled() == 0) return true;
            return false;
        }

        [DllImport("ms_scada_native.dll", EntryPoint = "Is_WebHMI_ProductInstalled", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int Is_WebHMI_ProductInstalled();

        public static bool IsWebHMIInstalled()
        {
            // Same convention as the replication check: 0 means installed, and anything else is
            // reported as false.
            if (Is_WebHMI_ProductInstalled() == 0) return true;
            return false;
        }

        [DllImport("ms_scada_native.dll", EntryPoint = "Get_WebHMI_Max_Users", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int Get_WebHMI_Max_Users();

        public static int GetWebHMIMaxUsers()
        {
            return Get_WebHMI_Max_Users();
        }
        [DllImport("ms_scada_native.dll", EntryPoint = "Get_Directories", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int Get_Directories(
            [In, MarshalAs(UnmanagedType.LPStr)] String rootDir,
		    [In, Out] StringBuilder subDirectories);

        /// <summary>
        /// Returns the native count of subdirectories and fills the list only when that count is
        /// positive.
        /// </summary>
        public static int GetDirectoryList(string rootDirectory, ref List<string> subDirectories)
        {
            // A 32K-character buffer is preallocated for the native side to fill. The native call
            // is not told the capacity, so the StringBuilder size is the only limit here.
            StringBuilder buffer = new StringBuilder(32 * 1024);

            int nSubDirectories = Get_Directories(rootDirectory, buffer);
            // The list is left unchanged when the count is zero or negative. Callers must
            // therefore not rely on the ref list being cleared in that case.
            if (nSubDirectories > 0)
            {
                string result = buffer.ToString();
                // The last character is removed before splitting, on the assumption that the
                // native list ends with a ';' separator. For example "A;B;" becomes "A;B" and then
                // ["A", "B"]. Without this step the list would end with an empty entry.
                result = result.Remove(result.Length - 1, 1);
                subDirectories = result.Split(';').ToList();
            } 
            return nSubDirectories;
        }

        [DllImport("ms_scada_native.dll", EntryPoint = "GetDir", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int GetDir(
            [In, MarshalAs(UnmanagedType.LPStr)] String server,
            [In, MarshalAs(UnmanagedType.LPStr)] String folder,
            [In, Out] StringBuilder dir);

        /// <summary>
        /// Returns the directory text that the native call wrote for the given server and folder.
        /// </summary>
        public static string GetDirectory(String server, string folder)
        {
            StringBuilder buffer = new StringBuilder(32 * 1024);

            // The native return code is ignored. On failure the result is whatever the buffer
            // holds, usually an empty string.
            GetDir(server, folder, buffer);
            
            return buffer.ToString();
        }

		/*	GetCountryCode

			Purpose:
				Returns the 3 letter Winpak country code.
			
			Original prototype:
				char* ORC	Get_Country_Code(char* country_name);
			
			Input:		
				country_name,	The name of the country.

			Return values:										
				Country code as a character string.		
		*/
		[DllImport("ms_scada_native.dll", EntryPoint = "Get_Country_Code", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
		private static extern IntPtr Get_Country_Code(String country_name);

		public static String GetCountryCode(String country_name) {
			return Marshal.PtrToStringAnsi(	Get_Country_Code(country_name));
		}



        /*	Get_Subscriber_Logger_Key

            Purpose:
                Returns a Logger key for the subscriber.

            Original prototype:
                ORC Get_Subscriber_Logger_Key (char* pszServer, char* pszDir, char* pszDatabase, int *pbStatus, char *pszKey, DWORD dwKeyBufferSize);

            Input
                pszServer,				Server.
                pszDir,					Directory.
                pszDatabase,			Database
                pszKey,					Storage area for key.
                dwKeyBufferSize,		The key string buffer size.
		
            Output
                pbStatus,				TRUE if still valid.

            Return values:
                If successful, returns EC_NO_ERROR.
         */
        [DllImport("ms_scada_native.dll", EntryPoint = "Get_Subscriber_Logger_Key", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr Get_Subscriber_Logger_Key (	[In] String            pszServer,
	                                                                [In] String            pszDir,
	                                                                [In] String            pszDatabase,
	                                                                [In, MarshalAs(UnmanagedType.I4)] ref int  pbStatus );

        public static String GetSubscriberLoggerKey(String server, String directory, String database, ref int status) {
            // The native prototype also takes a key buffer and its size, but this import passes
            // neither. The key is read from the returned pointer instead, and status comes back
            // through the ref argument.
            return Marshal.PtrToStringAnsi( Get_Subscriber_Logger_Key( server, directory, database, ref status));
        }

        /*	Get_Next_Subscriber_Logger_Key

            Purpose:
                Returns the next Logger key for the subscriber.

            Original prototype:
                ORC Get_Next_Subscriber_Logger_Key (char* pszServer, char* pszDir, char* pszDatabase, char *Previous_Key, int* pbExpire,
                                                    SYSTEMTIME* Expire_Time, int *pbStatus, char *pszKey, DWORD dwKeyBufferSize);

            Input
                pszServer,				Server.
                pszDir,					Directory.
                pszDatabase,			Database
                Previous_Key,			Key from previous call = NULL to start at beginning.
                pszKey,					Storage area for key
                dwKeyBufferSize,		The key string buffer size.
                pbExpire,				TRUE is the returned key will expire, else FALSE.

            Output
                Expire_Time,			The key expiry date and time.
                pbStatus,				TRUE if still valid.

            Return values:
                If successful, returns EC_NO_ERROR.
         */
        [DllImport("ms_scada_native.dll", EntryPoint = "Get_Next_Subscriber_Logger_Key", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr Get_Next_Subscriber_Logger_Key ([In]              String          pszServer,
                                                                    [In]               String          pszDir,
                                                                    [In]               String          pszDatabase,
                                                                    [In]               String          Previous_Key,
                                                                    [In, MarshalAs(UnmanagedType.I4)]   ref int  pbExpire,
                                                                    [In, Out]          ref Common.Common.SYSTEMTIME Expire_Time,
                                                                    [In, MarshalAs(UnmanagedType.I4)]   ref int  pbStatus );

        public static String GetNextSubscriberLoggerKey(String server, String directory, String database, String previousKey, ref int expire, ref Common.Common.SYSTEMTIME expiryDate,  ref int status) {
            // Pass null as previousKey to start at the first key, then pass each returned key to
            // move to the next one. The expire flag, expiry time and status are filled in through
            // the ref arguments.
            return Marshal.PtrToStringAnsi(Get_Next_Subscriber_Logger_Key (server, directory, database, previousKey, ref expire, ref expiryDate, ref status));
        }

        /*	Delete_Subscriber_Logger_Key

            Purpose:
                Deletes a Logger key from the subscriber.

            Original prototype:
                ORC Delete_Subscriber_Logger_Key (char* pszServer, char* pszKey	);

            Input
                pszServer,				Server.
                pszKey,					Key string.

            Return values:
                If successful, returns EC_NO_ERROR.
         */
        [DllImport("ms_scada_native.dll", EntryPoint = "Delete_Subscriber_Logger_Key", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int Delete_Subscriber_Logger_Key( [In] String pszServer,
                                                                [In] String pszKey );

        public static int DeleteSubscriberLoggerKey(String server, string keySelected) {
            // This import uses the default calling convention rather than Cdecl, unlike most of
            // the other imports here. Returns the native error code for the delete.
            return Delete_Subscriber_Logger_Key(server, keySelected);
        }

        /*	Extend_Subscriber_Logger_Key

            Purpose:
                Extends the life of a Logger key from the subscriber.

            Original prototype:
                ORC Extend_Subscriber_Logger_Key (char* pszServer, char* pszKey,
                                                SYSTEMTIME *pExpiryDate);

            Input
                pszServer,				Server.
                pszKey,					Key string.
                pExpiryDate,			Key expiry date.

            Return values:
                If successful, returns EC_NO_ERROR.
         */
        [DllImport("ms_scada_native.dll", EntryPoint = "Extend_Subscriber_Logger_Key", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool Extend_Subscriber_Logger_Key (   [In] String    pszServer,
                                                                    [In] String    pszKey,
                                                                    [In]           ref Common.Common.SYSTEMTIME pExpiryDate );

        public static bool ExtendSubscriberLoggerKey(String server, string keySelected, ref Common.Common.SYSTEMTIME expiryTime) {
            // The native result is marshalled as a Win32 BOOL, so any nonzero value becomes true.
            return Extend_Subscriber_Logger_Key(server, keySelected, ref expiryTime);
        }

        /*	Create_Subscriber_Logger_Key

            Purpose:
                Creates a new subscriber Logger key.

            Original prototype:
                ORC Create_Subscriber_Logger_Key (char* pszServer, char* pszDir, char* pszDatabase, int bExpiry, SYSTEMTIME *pExpiryDate, int *pbExtended, char *pszKey, DWORD dwKeyBufferSize);

            Input
                pszServer,				Server.
                pszDir,					Directory.
                pszDatabase,			Database
                pszKey,					Storage area for key.
                dwKeyBufferSize,		The key string buffer size.
                pExpiryDate,			The Key Expiry date and time.

            Output
                pbExtended,				TRUE if expiry date was extended to bring it in line with the next calendar event.

            Return values:
                If successful, returns EC_NO_ERROR.
         */
        [DllImport("ms_scada_native.dll", EntryPoint = "Create_Subscriber_Logger_Key", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr Create_Subscriber_Logger_Key ( [In]    String   pszServer,
                                                                    [In]    String pszDir,
                                                                    [In]    String pszDatabase,
                              [In, MarshalAs(UnmanagedType.Bool)]    bool bExpiry,
                                                                    [In]    ref Common.Common.SYSTEMTIME pExpiryDate );

        public static String CreateSubscriberLoggerKey(String server, String directory, String database, bool expiry, ref Common.Common.SYSTEMTIME expiryTime) {
            // Returns the new key as a string, or null if the native side returns a null pointer.
            // The expiry time is passed by reference so the native side can read it.
            return Marshal.PtrToStringAnsi(Create_Subscriber_Logger_Key(server, directory, database, expiry, ref expiryTime));
        }






        /*	GetReplicationAssetTerm

			Purpose:
				Returns an asset term from the home or subscriber import/export templates.
			
			Original prototype:
				char* ORC Get_Replication_Asset_Term (char* pszServer, int nAssetTerm);
			
			Input:		
				pszServer,		Server.
                nAssetTerm,		Asset term number.
		
			Return values:										
				Asset term as a character string.
				Can be null if non-existent.
		*/
        [DllImport("ms_scada_native.dll", EntryPoint = "Get_Replication_Asset_Term", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr Get_Replication_Asset_Term ([In] String server, [In] int nAssetTerm);

        public static String GetReplicationAssetTerm(String server, int termNumber) {
            // Returns null when the requested asset term does not exist.
            return Marshal.PtrToStringAnsi(Get_Replication_Asset_Term (server, termNumber));
        }

        /*	Get_Replication_Number_Asset_Terms

			Purpose:
				Returns the number asset terms in the home or subscriber import/export template.
			
			Original prototype:
				int ORC Get_Replication_Number_Asset_Terms (char* pszServer);
			
			Input:		
				pszServer,		Server.
		
			Return values:										
				The number of asset terms in the import/export template.
		*/
        [DllImport("ms_scada_native.dll", EntryPoint = "Get_Replication_Number_Asset_Terms", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern int Get_Replication_Number_Asset_Terms([In] String pszServer);

        public static int GetReplicationNumberAssetTerms(String server) {
            // Returns the number of asset terms in the import/export template for the server.
            return Get_Replication_Number_Asset_Terms(server);
        }

		/*	Get_Logger_Header

			Purpose:
				Get the header text for a logger.
			
			Original prototype:
				char* ORC Get_Logger_Header (char* servername, char* directory, char* database,  SYSTEMTIME *LastUpdateTime);
		
			Input:			
				servername,		Server name.
				directory,		Subscriber directory name.
				database,		Database name.

			Output:		
				LastUpdateTime,	The last time the logger header was updated.

			Return values:		
				Header text as a character string.
				The null string returned is a function failure indicator.								
		*/
        [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern bool Get_Replication_Logger_Header(	[In]	[MarshalAs(UnmanagedType.LPStr)]	String pszServer,
                                                                    [In]	[MarshalAs(UnmanagedType.LPStr)]	String pszDir,
                                                                    [In]	[MarshalAs(UnmanagedType.LPStr)]	String pszDatabase,
                                                                                                                [In,
                                                                    MarshalAs(UnmanagedType.I4)] ref  int pbStatus,
                                                                                                                [In]
                                                                    ref Common.Common.SYSTEMTIME LastUpdateTime,
                                                                    [In,Out] byte[]    textBuffer,
                                                                    [In]   uint        dwBufferSize);
                                                

        public static String GetReplicationLoggerHeader(String server, String directory, String database, ref int liveStatus, ref Common.Common.SYSTEMTIME lastUpdateTime) {
            String result = null;

            // The header is read into a 1000-byte request, so a longer header is limited by what
            // the native side writes into that size. On failure the result is forced back to null,
            // so callers can test for null instead of reading a status.
            if (!GetReplicationLoggerHeader(server, directory, database, ref liveStatus, ref lastUpdateTime, ref result, 1000)) {
                result = null;
            }
            return result;
        }

        /*	Get_Replication_Logger_Header

				Purpose:
					Retrieve the header text for a logger.
			
				Original prototype:
					char* ORC	Get_Replication_Logger_Header (char* pszServer, char* pszDir, char* pszDatabase, 
                                                                int *pbStatus, SYSTEMTIME *pLastUpdateTime, 
				                                                char* pszBuffer, DWORD dwBufferSize);					

				Input:
					pszServer	- server name.
                    pszDir	- directory name.
                    pszDatabase	- database name.
                    pbStatus - live state

				Output:		
                    textBuffer - Logger header.

				Return values:		
					true on success, otherwise false.
			*/
        public static bool GetReplicationLoggerHeader(	String server, String directory, String database, ref int liveStatus, 
                                                        ref Common.Common.SYSTEMTIME lastUpdateTime,  ref String buffer, uint size) {
            bool result = false;
            // The byte buffer is twice the requested size, but only the size value is passed to
            // the native call as the buffer length. The extra bytes stay zero and are removed by
            // the Trim('\0') after decoding.
            byte[] textBuffer = new byte[size*2];

            try {
                result = Get_Replication_Logger_Header(server, directory, database, ref liveStatus, ref lastUpdateTime, textBuffer, size);
            }
            catch (TypeLoadException exception) {
                string message = exception.Message;
            }
            catch (System.BadImageFormatException exception) {
                string message = exception.Message;
            }

            if (result) {
                // The whole buffer is decoded as ASCII, so it includes any unused zero bytes after
                // the text. Bytes above 127 decode as '?', which is why leading and trailing '?'
                // are trimmed next.
                buffer = Encoding.ASCII.GetString(textBuffer,0,textBuffer.Length);
                // Zeros are stripped first so the '?' trim can reach characters that sat next to
                // the zero padding. Only leading and trailing zeros and '?' are removed; any in
                // the middle of the text stay in the string.
                buffer = buffer.Trim('\0');
                buffer = buffer.Trim('?');
            } else {
                buffer = null;
            }
            return result;
        }

        [DllImport("ms_scada_native.dll", EntryPoint = "Get_Replication_Logger_Header_Template", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool Get_Replication_Logger_Header_Template(	[In]	String pszServer,
                                                                            [In]	String pszDir,
                                                                            [In]	String pszDatabase,
                                                                            [In, Out, MarshalAs(UnmanagedType.LPWStr)]	StringBuilder lpszNameBuffer,
                                                                            [In, Out]	ref uint dwBufferSize);

        /*	Get_Replication_Logger_Header_Template

            Purpose:
                Retrieve the header template text for a logger.

            Input:
                pszServer	- server name.
                pszDir	- directory name.
                pszDatabase	- database name.

            Output:		
                textBuffer - Logger header template.

            Return values:		
                true on success, otherwise false.
        */
        public static bool GetReplicationLoggerHeaderTemplate(String server, String directory, String database, ref String buffer, ref uint size) {
            bool result = false;
            try {
                // The first call passes a null buffer to obtain the required size through the ref
                // argument. The second call only happens if this sizing call reports success.
                result = Get_Replication_Logger_Header_Template(server, directory, database, null, ref size);
            }
            catch (TypeLoadException exception) {
                string message = exception.Message;
            }
            catch (System.BadImageFormatException exception) {
                string message = exception.Message;
            }

            if ( result ) {
                // One extra character is added to the size reported by the sizing call. The same
                // size variable is passed again and may be updated by the second call.
                StringBuilder textBuffer = new StringBuilder(Convert.ToInt32(size) + 1);
                result = Get_Replication_Logger_Header_Template(server, directory, database, textBuffer, ref size );
                // The buffer is assigned even when the second call fails, so callers should check
                // the return value before using the text. If the first call fails, the buffer is
                // left as the caller passed it.
                buffer = textBuffer.ToString();
            }
            return result;
        }

        [DllImport("ms_scada_native.dll", EntryPoint = "Set_Replication_Logger_Header", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool Set_Replication_Logger_Header(	[In]	String pszServer,
                                                                    [In]	String pszDir,
                                                                    [In]	String pszDatabase,
                                                                    [In, MarshalAs(UnmanagedType.LPWStr)]	String buffer);

        /*	Set_Replication_Logger_Header

            Purpose:
                Sets the header text for a logger.
			
            Original prototype:
                void	Set_Replication_Logger_Header (char* pszServer, char* pszDir, char* pszDatabase, char* pszBuffer);					

            Input:
                pszServer	- server name.
                pszDir	- directory name.
                pszDatabase	- database name.
    */
        public static bool SetReplicationLoggerHeader(String server, String directory, String database, String buffer) {
            bool result = false;
            try {
                result = Set_Replication_Logger_Header(server, directory, database, buffer);
            }
            catch (TypeLoadException exception) {
                string message = exception.Message;
            }
            catch (System.BadImageFormatException exception) {
                string message = exception.Message;
            }
            return result;
        }

        /*	Get_Logger_Status

            Purpose:
                Returns the status of the logger.
			
            Original prototype:
                bool	Get_Logger_Status (char* pszServer, char* pszDir);					

            Input:
                pszServer	- server name.
                pszDir	- directory name.

            Return values:
                logger status
        */
        [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool Get_Replication_Logger_Status(	[In]				String pszServer,
                                                                    [In]				String pszDir,
                                                                    [In]				String pszDatabase,
                                                                    [In, Out]      ref      bool	bStatus);

        public static bool GetReplicationLoggerStatus(String server, String directory, String database, ref bool bStatus) {
            // A plain bool parameter or return value uses the default 4-byte Win32 BOOL
            // marshalling. The native side must therefore read and write 4-byte values here.
            return Get_Replication_Logger_Status(server, directory, database, ref bStatus);
        }

        [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool Set_Replication_Logger_Status([In] String pszServer, [In] String pszDir, [In] String pszDatabase, [In] bool bStatus);

        public static bool SetReplicationLoggerStatus(String server, String directory, String database, bool bStatus) {
            // Writes the logger status through the native library and returns its success flag.
            return Set_Replication_Logger_Status(server, directory, database, bStatus);
        }

        [DllImport("ms_scada_native.dll", EntryPoint = "Get_Number_Of_Loggers", CharSet = CharSet.Ansi)]
        private static extern int Get_Number_Of_Loggers([In] string host);

        [DllImport("ms_scada_native.dll", EntryPoint = "Get_Logger_Status", CharSet = CharSet.Ansi)]
        private static extern int Get_Logger_Status([In] string host, [In] string loggerName);

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi)]
        private static extern int Get_Logger_Number([In] string pszServer, [In] string pszLoggerName);

        public static int GetLoggerNumber(String server, String loggerKeyName) {
            // Looks up the logger number for the given server and logger name. Uses the default
            // calling convention.
            return Get_Logger_Number(server,loggerKeyName);
        }

        /*	Get_Replication_Logger_Dir

			Purpose:
				Returns the logger directory as a character string.

			Input:		
				pszServer,		Server.
                logger,			Index of the logger.
		
			Return values:										
				Returns the logger directory.
		*/
        [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private static extern IntPtr Get_Replication_Logger_Dir ([In] String pszServer, [In] int logger );

        public static String GetReplicationLoggerDir(String server, int logger) {
            // The logger is chosen by index; the valid range comes from
            // GetReplicationNumberLoggers.
            return Marshal.PtrToStringAnsi(Get_Replication_Logger_Dir(server, logger));
        }

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi)]
        private static extern int Get_Replication_Number_Loggers ([In] String pszServer );

        public static int GetReplicationNumberLoggers(String server) {
            // Returns the logger count for the server, which bounds the index passed to
            // GetReplicationLoggerDir.
            return Get_Replication_Number_Loggers(server);
        }

        [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool Get_Replication_Position_With_Boundary(	[In]				String	pszServer,
                                                                            [In]				String	pszDir,
                                                                            [In]				String	pszDatabase,
                                                                            [In, Out]			ref float pfLatitude,
                                                                            [In, Out]			ref float pfLongitude,
                                                                            [In, Out]			ref float pfBoundaryLatitude,
                                                                            [In, Out]			ref float pfBoundaryLongitude);

        [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool Get_Replication_Position( [In, MarshalAs(UnmanagedType.LPStr)]	String	pszServer,
                                                    		[In, MarshalAs(UnmanagedType.LPStr)]	String	pszDir,
                                                            [In, MarshalAs(UnmanagedType.LPStr)]	String	pszDatabase,
                                                            [In, Out]			           ref float pfLatitude,
                                                            [In, Out]		                   ref float pfLongitude );

        public static bool GetReplicationPositionBoundary(String server, String directory, String database, ref float latitude, ref float longitude, ref float boundaryLatitude, ref float boundaryLongitude) {
            // All four coordinates are passed in and out by reference, so the caller's values are
            // overwritten by the native side.
            return Get_Replication_Position_With_Boundary(server, directory, database, ref latitude, ref longitude, ref boundaryLatitude, ref boundaryLongitude);
        }

        public static bool GetReplicationPosition(String server, String directory, String database, ref float latitude, ref float longitude) {
            // Reads only the position, without the boundary values.
            return Get_Replication_Position(server, directory, database, ref latitude, ref longitude);
        }

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool Set_Replication_Position(	[In]				String	pszServer,
                                                                [In]				String	pszDir,
                                                                [In]				String	pszDatabase,
                                                                [In]				float	fLatitude,
                                                                [In]				float	fLongitude );

        public static bool SetReplicationPosition(String server, String directory, String database, float latitude, float longitude) {
            // Writes the latitude and longitude through the native library and returns its success
            // flag.
            return Set_Replication_Position(server, directory, database, latitude, longitude);
        }


        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi)]
		private static extern int Get_Replication_UserLimit(	[In]				String	pszServer,
                                                                [In]				String	pszDir,
                                                                [In]				String	pszDatabase );
        public static int GetReplicationUserLimit(String server, String directory, String database) {
            // Returns the user limit for the logger identified by server, directory and database.
            return Get_Replication_UserLimit(server, directory, database);
        }

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool Set_Replication_UserLimit(	[In]				String	pszServer,
                                                                [In]				String	pszDir,
                                                                [In]				String	pszDatabase,
                                                                [In]				int  	nLimit );
        public static bool SetReplicationUserLimit(String server, String directory, String database, int userLimit) {
            // Writes the user limit for the logger and returns the native success flag.
            return Set_Replication_UserLimit(server, directory, database, userLimit);
        }
	}
}
