#region

using System;
using System.Runtime.InteropServices;
using Telrelor.Scada.Channels;
using Telrelor.Scada.Common;

#endregion

namespace Telrelor.Scada.AlarmRequest;

/// <summary>
///     Class contains public function needed to get alarm tables for a client.
/// </summary>
public class AlarmRequest {
    /// <summary>
    /// Upper bound for alarm entries that the native side writes in one call; GetAlarms sizes its
    /// native buffer for at least this many.
    /// </summary>
    public const int ALM_MAX = 200;
    /// <summary>
    /// The low and high priority bounds hold the same value, so a range built from them alone
    /// selects a single priority.
    /// </summary>
    public const int ALM_PRIORITY_LO = 200;
    public const int ALM_PRIORITY_HI = 200;

    /// <summary>
    /// Every record here is declared field by field in order with 4-byte packing, so the managed
    /// layout mirrors the native one. Reordering, adding or retyping a field shifts every later
    /// offset the native side reads or writes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct TIME_RANGE {
        /// <summary>
        /// Every range record opens with a flag that says whether that range takes part in the
        /// selection.
        /// </summary>
        public byte flag;
        public Common.Common.time_et start_time;
        public Common.Common.time_et end_time;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MS_TYPE_RANGE {
        public byte flag;
        public uint active;
        public uint old;
        public uint ack;
        public uint masked;
        public uint warn;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct PRIORITY_RANGE {
        public byte flag;
        public byte start_priority;
        public byte end_priority;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct GROUP_RANGE {
        public byte flag;

        /// <summary>
        /// Marshalled as a fixed 16-character ANSI buffer. Longer group names are cut short, and
        /// the last slot holds the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string group;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct INDEX_RANGE {
        public uint start_index;
        public uint end_index;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ALARM_COUNTS {
        public uint num_active;
        public uint num_old;
        public uint num_ack;
        public uint num_mask;
        public uint num_warn;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ALARM_DATA_OPTIONS {
        /// <summary>
        /// Each option is a 32-bit unsigned value that tells the native call which part of each
        /// client alarm to fill in.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public uint chan_cnfg;

        [MarshalAs(UnmanagedType.U4)]
        public uint alm_struct;

        [MarshalAs(UnmanagedType.U4)]
        public uint stat;

        [MarshalAs(UnmanagedType.U4)]
        public uint value;
    }

    /// <summary>
    ///     Structure defines criteria to be used to select alarm data.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MS_SELECTION_CRITERIA {
        /// <summary>
        /// Sub-records follow in native order. Get_Alarms takes this record by reference, so the
        /// native side can write back into it, for example into alarm_counts.
        /// </summary>
        public TIME_RANGE time_range;
        public MS_TYPE_RANGE type_range;
        public PRIORITY_RANGE priority_range;
        public GROUP_RANGE group_range;
        public INDEX_RANGE index_range;
        public ALARM_COUNTS alarm_counts;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MS_ALARM_STRUCT {
        /// <summary>
        /// A fixed 3-character ANSI buffer; with the terminator, at most two characters of a name
        /// survive.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string name;

        public ushort num;
        public Common.Common.time_et in_time;
        public Common.Common.time_et time_ack;
        public Common.Common.time_et time_out;
        public ushort next;
        public ushort last;
        public uint valid;
        public uint wn_valid;
        public uint masked;
        public uint c_type;
        public uint a_type;
        public uint ack;
        public uint al_priority;
        public uint e_type;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct MS_CLIENT_ALARM {
        /// <summary>
        /// Holds nested records inline rather than by pointer. The size of this record therefore
        /// depends on the channel and status layouts, and GetAlarms steps through the native buffer
        /// by that size.
        /// </summary>
        public MS_ALARM_STRUCT alm_struct;
        public MS_CHAN_CONFIG chan_cnfg;
        public MS_D_STATUS stat;

        [MarshalAs(UnmanagedType.R4)]
        public float value;
    }

    // DLLImports to be used privately

    [DllImport("ms_scada_native.dll", EntryPoint = "Get_AlarmSize", CharSet = CharSet.Ansi,
        SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    private static extern int Get_AlarmSize(
        [MarshalAs(UnmanagedType.LPStr)] string Host);

    /// <summary>
    /// The last argument is an unmanaged buffer that the native side fills with consecutive
    /// MS_CLIENT_ALARM records. The return value is the number written.
    /// </summary>
    [DllImport("ms_scada_native.dll", EntryPoint = "Get_Alarms", CharSet = CharSet.Ansi, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    private static extern int Get_Alarms(
        [MarshalAs(UnmanagedType.LPStr)] string Host,
        [In] [Out] ref MS_SELECTION_CRITERIA Sel_Criteria,
        [MarshalAs(UnmanagedType.LPStr)] string Sort_Order,
        [In] [Out] ref ALARM_DATA_OPTIONS Alm_Data_Opts,
        [In] [Out] IntPtr pointerAlarms);

    [DllImport("ms_scada_native.dll", EntryPoint = "Set_Alarm_Ack", CharSet = CharSet.Ansi, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    private static extern int Set_Alarm_Ack(
        [MarshalAs(UnmanagedType.LPStr)] string Host,
        [MarshalAs(UnmanagedType.LPStr)] string ChannelNames,
        [MarshalAs(UnmanagedType.LPStr)] string szComment);

    [DllImport("ms_scada_native.dll", EntryPoint = "Cancel_Alarm_Common", CharSet = CharSet.Ansi,
        SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    private static extern int Cancel_Alarm_Common([MarshalAs(UnmanagedType.LPStr)] string Host);

    [DllImport("ms_scada_native.dll", EntryPoint = "Set_Alarm_Mask", CharSet = CharSet.Ansi, SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    private static extern int Set_Alarm_Mask(
        [MarshalAs(UnmanagedType.LPStr)] string Host,
        [MarshalAs(UnmanagedType.LPStr)] string ChannelNames,
        [MarshalAs(UnmanagedType.LPStr)] string szComment);

    [DllImport("ms_scada_native.dll", EntryPoint = "Set_Alarm_Unmask", CharSet = CharSet.Ansi,
        SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    private static extern int Set_Alarm_Unmask(
        [MarshalAs(UnmanagedType.LPStr)] string Host,
        [MarshalAs(UnmanagedType.LPStr)] string ChannelNames,
        [MarshalAs(UnmanagedType.LPStr)] string szComment);

    [DllImport("ms_scada_native.dll", EntryPoint = "Get_AlarmAckCommentRequired", CharSet = CharSet.Ansi,
        SetLastError = true,
        CallingConvention = CallingConvention.Cdecl)]
    private static extern int Get_AlarmAckCommentRequired([MarshalAs(UnmanagedType.LPStr)] string Host);

    // Exposed PUBLIC functions.

    /// <summary>
    ///     Function used to get number of alarms of the specified server.
    /// </summary>
    /// <param name="server">Server to get the alarm count for.</param>
    /// <returns>Number of alarms in the specified server.</returns>
    public static int GetAlarmSize(string server) {
        int ret = Get_AlarmSize(server);

        return ret;
    }

    /// <summary>
    ///     Function to get the list of alarms base on selection criteria for the current system.
    /// </summary>
    /// <param name="server">Server to get the alarms for.</param>
    /// <param name="selCriteria">
    ///     Alarm selection criteria. All members have a start field indicating
    ///     whether this range is currently being used or not.
    /// </param>
    /// <param name="sortOrder">Alarm table sorting order.</param>
    /// <param name="options">Defines what types of alarm and channel data to be returned.</param>
    /// <param name="alarms">Client alarm data.</param>
    /// <returns>Number of alarms matching the specified selection criteria and sorting order that were copied into alarms (at most its length).</returns>
    public static int GetAlarms(
        string server,
        ref MS_SELECTION_CRITERIA selCriteria,
        string sortOrder,
        ALARM_DATA_OPTIONS options,
        ref MS_CLIENT_ALARM[] alarms) {
        int size = 0;
        // The native side is not told the buffer size, so the buffer holds as many records as it
        // may write (ALM_MAX), or the caller's array length if that is more.
        IntPtr incomingAlarms = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MS_CLIENT_ALARM)) * Math.Max(alarms.Length, ALM_MAX));

        try {
            // The native side writes records into incomingAlarms and may update selCriteria and
            // options through their references.
            size = Get_Alarms(server, ref selCriteria, sortOrder, ref options, incomingAlarms);
            // Only as many records as the caller's array holds are copied and counted.
            size = Math.Min(size, alarms.Length);
            for (int i = 0; i < size; i++) {
                IntPtr alarmPtr;
                // Pointer arithmetic goes through a 64-bit integer in a 64-bit process and a
                // 32-bit one otherwise. ToInt32 on a 64-bit address would overflow.
                if (Common.Common.Is64Bit()) {
                    alarmPtr = new IntPtr(incomingAlarms.ToInt64() + (i * Marshal.SizeOf(typeof(MS_CLIENT_ALARM))));
                } else {
                    alarmPtr = new IntPtr(incomingAlarms.ToInt32() + (i * Marshal.SizeOf(typeof(MS_CLIENT_ALARM))));
                }
                // Copies record i out of unmanaged memory. Once the buffer is freed, the managed
                // copies are all that remain.
                alarms[i] = (MS_CLIENT_ALARM)Marshal.PtrToStructure(alarmPtr, typeof(MS_CLIENT_ALARM));
            }
        } catch (TypeLoadException e1) {
            // A missing or unloadable native library reaches the caller, not a count of 0.
            string eMsg = e1.Message;
            throw;
        } catch (BadImageFormatException e2) {
            string eMsg = e2.Message;
            throw;
        } finally {
            Marshal.FreeHGlobal(incomingAlarms);
        }
        
        return size;
    }

    /// <summary>
    ///     Function used to acknowledge alarms for specified channel.
    /// </summary>
    /// <param name="server">Server where the channel is.</param>
    /// <param name="channelNames">Names of channels (Tag.Description) of alarms to acknowledge.</param>
    /// <param name="comment">Acknowledge comment.</param>
    /// <returns>-1 - server does not exist, -2 - No alarms to ack, 1 - success, 0 - faiure.</returns>
    public static int SetAlarmAck(string server, string channelNames, string comment) { return Set_Alarm_Ack(server, channelNames, comment); }

    /// <summary>
    /// Common cancel alarm request
    /// </summary>
    /// <param name="server">Name of the server</param> 
    /// <returns>1 - success, 0 - faiure, -1 - server does not exist, -2 - No active alarms.</returns>
    public static int CancelAlarmCommon(string server) { return Cancel_Alarm_Common(server); }

    /// <summary>
    ///     Function used to mask a channel alarm.
    /// </summary>
    /// <param name="server">Server where the channel is.</param>
    /// <param name="channelNames">Names of channels (Tag.Description) of alarms to mask.</param>
    /// <param name="comment">Comment.</param>
    /// <returns>1 - sucess, 0- failure.</returns>
    public static int SetAlarmMask(string server, string channelNames, string comment) { return Set_Alarm_Mask(server, channelNames, comment); }

    /// <summary>
    ///     Function used to unmask a channel alarm.
    /// </summary>
    /// <param name="server">Server where the channel is.</param>
    /// <param name="channelNames">Names of channels (Tag.Description) of alarms to unmask.</param>
    /// <param name="comment">Comment.</param>
    /// <returns>1 - sucess, 0- failure.</returns>
    public static int SetAlarmUnMask(string server, string channelNames, string comment) { return Set_Alarm_Unmask(server, channelNames, comment); }

    /// <summary>
    ///     Function used to see if a comment is required when acknowledging alarm.
    /// </summary>
    /// <param name="server">Server to check the ack comment indicator.</param>
    /// <returns>A non zero value indicates that a comment for acknowledge is required, a zero value the comment is optional.</returns>
    public static int GetAlarmAckCommentRequired(string server) { return Get_AlarmAckCommentRequired(server); }

    /// <summary>
    ///     Contains alarm information for a channel.
    /// </summary>
    public class ChannelAlarm {
        public string Id { get; set; }
        public int Priority { get; set; }

        public string Tag { get; set; }

        public string Description { get; set; }

        public string Condition { get; set; }

        public string Value { get; set; }

        public DateTime Triggered { get; set; }
        public DateTime Acknowledged { get; set; }
        public string Message { get; set; }

        public TimeSpan Duration { get; set; }

        public string Status { get; set; }
    }
}
