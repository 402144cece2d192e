/*
 * Wraps native system-level queries and commands in torbetro_native.dll, each addressed to a host
 * name. Most public methods forward the host and return the native Int32 status unchanged. There
 * is no exception handling, so a missing library or entry point surfaces as DllNotFoundException
 * or EntryPointNotFoundException on the first call. GetConnectionType converts its integer result
 * into the ConnectionTypes enum, and the time methods fill caller-owned structs passed by
 * reference.
 */
using System;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.SystemRequests {
	public class SystemRequests {

        /// <summary>
        /// Members take the implicit values None=0, Pipe=1, Socket=2, Store=3, Web=4 and
        /// ForceNoFile=5, matching the integers that GetConnectionType casts.
        /// </summary>
        public enum ConnectionTypes { None = 0, Pipe, Socket, Store, Web, ForceNoFile }

		/// <summary>
		/// SetLastError=true lets a caller read the native error code with
		/// Marshal.GetLastWin32Error right after a call.
		/// </summary>
		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Enable_System([MarshalAs(UnmanagedType.LPStr)]string Host);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Disable_System([MarshalAs(UnmanagedType.LPStr)]string Host);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Get_System_Status([MarshalAs(UnmanagedType.LPStr)]string Host);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 System_Opened([MarshalAs(UnmanagedType.LPStr)]string Host);

		/// <summary>
		/// lpTime is marked [In] only, unlike the time-zone variant below, which marks both structs
		/// [In, Out].
		/// </summary>
		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Get_System_Time([MarshalAs(UnmanagedType.LPStr)]string Host, [In] ref Common.Common.time_et lpTime);

		/// <summary>
		/// Both structs are [In, Out], so values the native call writes are copied back into the
		/// caller's variables.
		/// </summary>
		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Get_System_Time_And_TimeZone_Info([MarshalAs(UnmanagedType.LPStr)]string host, [In, Out]ref Common.Common.time_et lpTime, [In, Out]ref Common.Common.TIME_ZONE_INFORMATION lpTimeZoneBias);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Get_Connection_Type([MarshalAs(UnmanagedType.LPStr)]string Host);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Is_Service_Installed([MarshalAs(UnmanagedType.LPStr)]string Host);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Is_Local_Server([MarshalAs(UnmanagedType.LPStr)]string Host);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
		static extern Int32 Is_Local_Path([MarshalAs(UnmanagedType.LPStr)]string Host);

		#region Public Methods

		public static int EnableSystem(string server) {
			return Enable_System(server);
		}

		public static int DisableSystem(string server) {
			return Disable_System(server);
		}

		public static int GetSystemStatus(string server) {
			return Get_System_Status(server);
		}

		public static int SystemOpened(string server) {
			return System_Opened(server);
		}

		public static int GetSystemTime(string server, ref Common.Common.time_et lpTime) {
			return Get_System_Time(server, ref lpTime);
		}

		public static int GetSystemTimeAndTimeZoneInfo(string server, ref Common.Common.time_et lpTime,
													   ref Common.Common.TIME_ZONE_INFORMATION lpTimeZoneInfo) {
			return Get_System_Time_And_TimeZone_Info(server, ref lpTime, ref lpTimeZoneInfo);
		}

		/// <summary>
		/// The cast is unchecked: an integer outside 0–5 yields an unnamed ConnectionTypes value
		/// instead of throwing.
		/// </summary>
		public static ConnectionTypes GetConnectionType(string server) {
			return (ConnectionTypes)Get_Connection_Type(server);
		}

		public static int IsLocalServer(string server) {
			return Is_Local_Server(server);
		}

		public static int IsLocalPath(string server) {
			return Is_Local_Path(server);
		}

		public static int IsServiceInstalled(string server) {
			return Is_Service_Installed(server);
		}
		#endregion Public Methods
	}
}
