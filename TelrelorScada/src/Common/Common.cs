/*
 * Shared interop layouts for time, time-zone, value and channel-range data, plus helpers that
 * convert between DateTime and whole seconds since the Unix epoch and report the process bitness.
 */
using System;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.Common
{
  public class Common
  {
    public static int ORC_SERVER_SIZE = 1284;

    /// <summary>
    /// SYSTEMTIME
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct SYSTEMTIME
    {
      /// <summary>
      /// Each field goes over as an unsigned 16-bit value, so the eight fields make a 16-byte
      /// block.
      /// </summary>
      [MarshalAs(UnmanagedType.U2)]
      public short Year;

      [MarshalAs(UnmanagedType.U2)]
      public short Month;

      [MarshalAs(UnmanagedType.U2)]
      public short DayOfWeek;

      [MarshalAs(UnmanagedType.U2)]
      public short Day;

      [MarshalAs(UnmanagedType.U2)]
      public short Hour;

      [MarshalAs(UnmanagedType.U2)]
      public short Minute;

      [MarshalAs(UnmanagedType.U2)]
      public short Second;

      [MarshalAs(UnmanagedType.U2)]
      public short Milliseconds;

      public SYSTEMTIME(System.DateTime dt)
      {
        // Converts to UTC first, so the fields describe universal time whatever the Kind of the
        // input.
        dt = dt.ToUniversalTime();
        Year = (short)dt.Year;
        Month = (short)dt.Month;
        // The cast follows the DayOfWeek enum, where Sunday is 0 and Saturday is 6.
        DayOfWeek = (short)dt.DayOfWeek;
        Day = (short)dt.Day;
        Hour = (short)dt.Hour;
        Minute = (short)dt.Minute;
        Second = (short)dt.Second;
        Milliseconds = (short)dt.Millisecond;
      }
    }

    public struct CHAN_RANGE
    {
      /// <summary>
      /// With no StructLayout attribute, the struct is still sequential by default; the two prefix
      /// bytes come inline before the two ushorts.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
      public byte[] prefix;
      public ushort from;
      public ushort to;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TIME_ZONE_INFORMATION
    {
      [MarshalAs(UnmanagedType.I4)]
      public int Bias;
      /// <summary>
      /// With CharSet.Unicode this is 32 UTF-16 characters, or 64 bytes, held inline.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string StandardName;
      public SYSTEMTIME StandardDate;
      [MarshalAs(UnmanagedType.I4)]
      public int StandardBias;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
      public string DaylightName;
      public SYSTEMTIME DaylightDate;
      [MarshalAs(UnmanagedType.I4)]
      public int DaylightBias;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct fvalue_open_close
    {
      public float open_value;
      public float close_value;
      public float min_value;
      public float max_value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct time_et
    {
      /// <summary>
      /// Seconds, then two 16-bit parts, for 8 bytes in all.
      /// </summary>
      public int time;
      public short ms;
      public short us;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct time_et_open_close
    {
      public time_et open_time;
      public time_et close_time;
    }    

    /// <summary>
    /// DateTimeToTimeet
    /// </summary>
    public static long DateTimeToTimeet(System.DateTime date)
    {
      System.DateTime UnixStartTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
      // The epoch value has an unspecified Kind and subtraction ignores Kind, so a local time is
      // counted as if it were UTC. Convert.ToInt64 rounds to nearest with ties to even: 1.5 s
      // gives 2 and 2.5 s gives 2.
      return Convert.ToInt64((date - UnixStartTime).TotalSeconds);
    }

    /// <summary>
    /// TimeetToDateTime
    /// </summary>
    public static System.DateTime TimeetToDateTime(long unixTime)
    {
      var startTime = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
      // The result has an unspecified Kind, not UTC.
      return startTime.AddSeconds(Convert.ToDouble(unixTime));
    }

    /// <summary>
    /// Is64Bit
    /// </summary>
    public static bool Is64Bit()
    {
      // An IntPtr.Size of 4 gives false and 8 gives true; any other size falls through to false.
      if ((System.IntPtr.Size * 8) == 32) return false;
      if ((System.IntPtr.Size * 8) == 64) return true;

      return false;
    }

  }
}
