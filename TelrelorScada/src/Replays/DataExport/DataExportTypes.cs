#region

using System;
using System.Runtime.InteropServices;
using Telrelor.Scada.Common;

#endregion

namespace Telrelor.Scada.Replays.DataExport;

#region Enumerations

public enum DataExportHeaderTypes {
    None,
    Logged,
    Custom
}

public enum DateFormats {
    shortdate,
    longdate,
    ddMMyyyy,
    ddMMyy,
    MMddyyyy,
    MMddyy,
    yyMMdd,
    yyyyMMdd,
    /// <summary>
    /// Alias of yyyyMMdd, value 7. The next member is then pinned to 9, so the values after it stay
    /// fixed and 8 goes unused.
    /// </summary>
    yyyy_MM_dd = yyyyMMdd,
    yy_MM_dd = 9,
    dd_MMM_yyyy,
    dd_MMM_yy
}

public enum ExportTimeUnits {
    Seconds,
    Minutes,
    Hours
}

public enum TimeBaseTypes {
    Elapsed,
    Differential,
    Absolute
}

public enum ExportSelection {
    AllChannels,
    SelectedChannels,
    ChannelList
}

public enum FileTypes {
    CSV,
    TXT,
    DIF,
    TAB,
    XLS,
    XLSX
}

public enum FilterTypes {
    ExportAll,
    SkipEvery,
    SkipTimeFrequency,
    SkipDuplicates
}

/// <summary>
/// Bit flags that combine within a single byte. All eight bits are used, so a new flag would need a
/// wider base type.
/// </summary>
[Flags]
public enum Flags : byte {
    ORT_DATA = 0x1,
    ORT_STATS = 0x2,
    ORT_TEXT = 0x4,
    ORT_TEXT_NL = 0x8,
    ORT_COLUMN_HEADER = 0x10,
    ORT_TAGS_HEADER = 0x20,
    ORT_LOG_HEADER = 0x40,
    ORT_CHANS_HEADER = 0x80
}

#endregion

#region Structures

/// <summary>
/// No StructLayout attribute, so sequential layout with default packing applies. The byte arrays
/// are fixed native buffers; each must have exactly SizeConst elements when marshalled or the call
/// fails.
/// </summary>
public struct PERIOD_CONFIG {
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 82)]
    public byte[] start_period_name;

    public int start_time;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 82)]
    public byte[] end_period_name;

    public int end_time;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] chanlist;

    public byte replay_sel;
    public byte skip_type;

    public uint replay_speed;
    public byte enabled;

    /// <summary>
    /// Padding that holds the native record size fixed, so it must keep exactly 31 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 31)]
    public byte[] filler;
}

public struct IBMR_CONFIG {
    public byte start_on;
    public byte stop_on;
    public byte append_on;

    public int start_time;
    public int stop_time;

    public byte replay_sel;
    public byte title_type;

    /// <summary>
    /// Sixteen inline channel ranges. The count is part of the native layout.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.LPStruct)]
    public Common.Common.CHAN_RANGE[] rep_chan;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2049)]
    public byte[] title;

    public byte header_on; //indicates if the header should be included in thE REPLAY
    public byte time_base; //indicates the time base type of the data EX: DIFFERENTIAL
    public byte time_unit; //differential time stamp units if time_base = DIFFERENTIAL
    public byte file_type; //indicates the format of the output file
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] chanlist;
    public uint replay_speed;

    public uint nLongDateFormat;
    public uint value_width;
    public uint value_precision;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] eolstring;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
    public byte[] sepstring;

    public byte index_on;
    public byte text_on;
    public byte replay_type;
    public byte split_files;
    public byte date_display; //excel format for date (2 digit year, 4 digit year)
    /// <summary>
    /// Sized as 16 × 201 bytes, one fixed-width slot per expression entry.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16 * 201)]
    public byte[] expresions;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3456)]
    public byte[] expr_channel;

    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16, ArraySubType = UnmanagedType.I4)]
    public int[] nValueType;

    /// <summary>
    /// Sized as 3 × 428 bytes. The total fixes the offset of every field after it.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3 * 428)]
    public byte[] file_name;

    public byte shell_open;

    /// <summary>
    /// Custom-format buffer of 96 bytes. Each element is a byte, so the record contains it inline.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
    public byte[] format; //custom file_type format array

    public byte datetime_cols; //determines whether the date and time are output in seperate columns
    public byte skip_type; //interval type to skip between each output value
    public byte ms_col; //determines if an extra column is added to display milliseconds
    public byte text_header_worksheet; //put header in first excel sheets
    public byte excel_template; //excell template + datalogs
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 260)]
    public byte[] template_name; //excel template name
    public byte hw_longdateformat; //Long date display format for header and weather report
    public byte thw_date_display; //date display for header and weather report

    public byte data_logs_col_hdr_units;
    //cms period definition
    public int bMultPeriod;
    /// <summary>
    /// Raw buffer for multiple period definitions. The byte count has to match the native size
    /// exactly.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3968)]
    public byte[] periods;

    public int bMultPeriodCopy; //indicates if multiple period report should be generate
    public int bMultPeriodDelete;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 164)]
    public byte[] period_name;
    public byte bReportNegValuesAsZero;
}

/// <summary>
/// Single 6-byte fixed buffer, with the same exact-length rule as the arrays above.
/// </summary>
public struct formatItems {
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public byte[] format;
}
#endregion
