/*
 * Exposes three native routines from torbetro_native.dll as static methods: one reads a server's
 * site folder, one reads whether chat is allowed and one sets it. SiteGetFolder sizes its text
 * buffers from the caller's numbers, lets the native call fill them, and copies the text back
 * through ref strings. The two chat methods pass their arguments straight through.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.SiteRequest {
	public class SiteRequest {

		[DllImport("torbetro_native.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl,
		 SetLastError = true)]
		static extern Boolean Site_Get_Folder([MarshalAs(UnmanagedType.LPStr)]string server,
											  [Out, In]ref UInt32 resultSize,
											  [MarshalAs(UnmanagedType.LPStr), Out, In]StringBuilder siteDirectory,
											  [In, Out, MarshalAs(UnmanagedType.LPWStr)]StringBuilder errorMessage,
											  [In]UInt32 errorMessageSize);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl,
		 SetLastError = true)]
		static extern Boolean Site_Get_Chat_Allowed([MarshalAs(UnmanagedType.LPStr)]string server);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl,
		 SetLastError = true)]
		static extern Boolean Site_Set_Chat_Allowed([MarshalAs(UnmanagedType.LPStr)]string server,
													[In]Boolean isAllowed);


		public static Boolean SiteGetFolder(String server, ref UInt32 resultSize, ref String siteDirectory,
											 ref String errorMessage, UInt32 errorMessageSize) {
			Boolean _result = false;

			// Each buffer gets one slot more than requested; for example, a resultSize of 260
			// gives a capacity of 261. Convert.ToInt32 throws OverflowException for sizes above
			// Int32.MaxValue.
			StringBuilder _errorMessage = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1),
						  _siteDirectory = new StringBuilder(Convert.ToInt32(resultSize) + 1);

			// If the library or entry point cannot be loaded (DllNotFoundException derives from
			// TypeLoadException), the error is swallowed, false is returned and both outputs
			// become empty strings.
			try {
				_result = Site_Get_Folder(server, ref resultSize, _siteDirectory, _errorMessage, errorMessageSize);
			}
			catch (TypeLoadException) {
			}
			catch (BadImageFormatException) {
			}

			errorMessage = _errorMessage.ToString();
			siteDirectory = _siteDirectory.ToString();

			return _result;
		}


		/// <summary>
		/// There is no try/catch here, so load failures reach the caller.
		/// </summary>
		public static Boolean SiteGetChatAllowed(String server) {
			return Site_Get_Chat_Allowed(server);
		}

		public static Boolean SiteSetChatAllowed(String server, Boolean isAllowed) {
			return Site_Set_Chat_Allowed(server, isAllowed);
		}
	}
}
