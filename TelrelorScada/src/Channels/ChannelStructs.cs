/*
 * Mirrors the native channel configuration, hardware and status records field for field, so the
 * marshaller can copy them to and from unmanaged memory. Every struct uses sequential layout with
 * 4-byte packing, so the order and type of each field set its byte offset, and reordering or
 * retyping any field shifts all later data. MS_CHAN_CONFIG nests MS_CHAN, which holds the analog
 * and discrete configs, and MS_CLIENT_ALARM in AlarmRequest embeds MS_CHAN_CONFIG and MS_D_STATUS
 * in each alarm record.
 */
#region

using System.Runtime.InteropServices;

#endregion

namespace Telrelor.Scada.Channels;

// Analog configuration data
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct MS_AN_CONFIG {
    public uint enabled;
    public uint ev_on, al_hi_on, hs_hi_on, common_hi;
    public uint al_lo_on, hs_lo_on, common_lo;
    public uint sig_on, ref_on;
    public uint scale_on;
    public uint wn_hi_on, wn_lo_on;
    public uint al_er_on, common_er;

    /// <summary>
    /// ByValTStr with SizeConst 9 is a fixed 9-byte inline buffer; a longer string is cut to 8
    /// characters plus the terminator when marshalled.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 9)]
    public string units;

    public float scale, offset;
    public float ev_high, ev_low, al_high, hs_high, al_low, hs_low, sig_change;
    public int al_hi_priority, al_lo_priority;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string al_hi_message;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string al_lo_message;

    public int al_er_priority;
    /// <summary>
    /// A 2-byte field before a float: with Pack = 4, two padding bytes follow so that sc_high
    /// starts on a 4-byte boundary.
    /// </summary>
    public ushort al_er_delay;

    public float sc_high, sc_low, wn_high, wn_low;
    public ushort al_hi_delay, al_lo_delay;
}

// Discrete config structure

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct MS_DIG_CONFIG {
    public uint enabled;
    public uint common;
    public uint ev_on, al_on, ev_stat, al_stat;
    public uint al_er_on, common_er;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string on_desc;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string off_desc;

    public int al_priority;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string al_message;

    public int al_er_priority;
    public ushort al_er_delay;
    public ushort al_delay;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct MS_CHAN //channel configuration data
{
    /// <summary>
    /// Both configs are laid out one after the other rather than overlapping, so the struct's size
    /// is the size of MS_AN_CONFIG plus the size of MS_DIG_CONFIG.
    /// </summary>
    public MS_AN_CONFIG an;
    public MS_DIG_CONFIG dig;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct MS_CHAN_CONFIG {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string tag;

    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
    public string desc;

    [MarshalAs(UnmanagedType.I4)]
    public int type;
    public MS_CHAN chan; //channel configuration data
}

// ANALOG hardware data

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CHAN_MON {
    public int mode;
    public int range;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CHAN_HCNT {
    public int mode;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct ACHAN_DATASCAN {
    public uint cntrl;
    public uint mode;
    public uint range;
    public uint speed;
    public uint conv_law;
    public uint cjc;
    public int nonb_cntrl;
    public int nonb_mode;
    public int nonb_range;
    public int nonb_speed;
    public int nonb_conv_law;
    public int nonb_cjc;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct AN_HW {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string dummy;

    public CHAN_MON a_mon;
    public CHAN_HCNT h_cnt;
    /// <summary>
    /// Though private, this field is still marshalled and takes space in the record, so removing it
    /// would shift every field after AN_HW in the native layout.
    /// </summary>
    private ACHAN_DATASCAN datascan;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CHANNEL {
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
    public string prefix;

    /// <summary>
    /// The 6-byte prefix is followed by 2 padding bytes, so no sits at offset 8 and the struct is
    /// 12 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int no;
} // human readable reference of modules (IO, DIO, MATH, etc.)

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct CHAN_DERIVED {
    public uint out_chan;

    /// <summary>
    /// U4 is the default marshalling for uint, so this attribute leaves the layout unchanged.
    /// </summary>
    [MarshalAs(UnmanagedType.U4)]
    public uint in_chan;

    public int upper;
    public int lower;
}

// DISCRETE hardware Data

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct DCHAN_DATASCAN {
    public int cntrl;
    public int mode;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct D_HW {
    /// <summary>
    /// 3 * 8 gives a 24-byte inline buffer, which holds at most 23 characters plus the terminator.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3 * 8)]
    public string dummy;

    public CHAN_DERIVED derived;
    public DCHAN_DATASCAN datascan;
}

// DISCRETE channel status Data

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct MS_D_STATUS {
    public uint status; // bit mapped status for simple use

    // the following are separate variables for client use
    public uint alarm;
    public uint al_tog;
    public uint eventStatus;
    public uint ev_tog;
    public uint error;
    public uint unack;

    // bit mapped members masked by corresponding flags in status
    public uint an_dig;
    public uint masked;

    public uint wn_tog;
    public uint wn_arm;
    public uint rep_alarm;
    public uint variant;
}

// ANALOG channel status data

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct A_STATUS {
    /// <summary>
    /// I4 matches the default for int, so each field of this struct takes 4 bytes and the whole is
    /// 32 bytes with no padding.
    /// </summary>
    [MarshalAs(UnmanagedType.I4)]
    public int an_dig;

    [MarshalAs(UnmanagedType.I4)]
    public int error_status;

    [MarshalAs(UnmanagedType.I4)]
    public int sig;

    [MarshalAs(UnmanagedType.I4)]
    public int ev_tog;

    [MarshalAs(UnmanagedType.I4)]
    public int event_status;

    [MarshalAs(UnmanagedType.I4)]
    public int al_tog;

    [MarshalAs(UnmanagedType.I4)]
    public int alarm;

    [MarshalAs(UnmanagedType.I4)]
    public int unack;
}
