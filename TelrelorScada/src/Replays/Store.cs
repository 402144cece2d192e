/*
 * Wraps native store calls that read logged data from a host, and adds helpers that find export
 * options and channel lists and run a data export. The series wrappers allocate unmanaged buffers
 * sized from the caller's arrays and pass them to the native call. They then copy the records back
 * into those same arrays and free the buffers; when the call fails, the arrays and text are left
 * untouched. CountChannels decides how many values per record are copied. An export goes from
 * ReadDataExportSettingsRelativeToLog to ExportData, which hands the settings to Export to write
 * dataexport.mec and run the tool, and returns the settings' temporary output path.
 */
using Telrelor.Scada.Common;
using Telrelor.Scada.Replays;
using Telrelor.Scada.Replays.DataExport;
using Telrelor.Scada.Replication;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using static Telrelor.Scada.Common.Common;
using static Telrelor.Scada.Replication.Replication;

namespace Telrelor.Scada.Replays
{
    public class Store
    {
        /// <summary>
        /// Native entry points in ms_scada_native.dll, called with the cdecl convention and with
        /// strings marshalled as ANSI.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Store_Get_First_Time([MarshalAs(UnmanagedType.LPStr)] string host);

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Store_Get_Last_Time([MarshalAs(UnmanagedType.LPStr)] string host);

        /// <summary>
        /// Reports start and stop times, record count, text size and the live flag through its ref
        /// arguments.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Store_Get_Info([In] int connectionID, [MarshalAs(UnmanagedType.LPStr)] string serverName, [In] bool bStartTime, [In, Out] ref time_et startTime,
        [In] bool bStopTime, [In, Out] ref time_et stopTime, [In, Out] ref uint logs, [In, Out] ref uint textSize, [In, Out] ref bool bLive);



        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Store_Get_TextSection([In] int connectionID, [MarshalAs(UnmanagedType.LPStr)] string serverName,
        [MarshalAs(UnmanagedType.LPStr)] string sectionName, [In, Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder textBuffer, [In, Out] ref uint textSize);

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Store_Get_Channel_Series([In] int connectionID, [MarshalAs(UnmanagedType.LPStr)] string serverName, [In, Out] bool bStartTime, [In, Out] ref time_et startTime,
         [In, Out] bool bStopTime, [In, Out] ref time_et stopTime, [MarshalAs(UnmanagedType.LPStr)] string channelsList, [In, Out] ref uint noLogs, [Out] IntPtr times,
         [Out] IntPtr values, [In, Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder textBuffer, [In, Out] ref uint textSize, [In, Out] ref bool bLive);

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Store_Get_GraphFiltered_Channel_Series([In] int connectionID, [MarshalAs(UnmanagedType.LPStr)] string serverName, [In, Out] bool bStartTime, [In, Out] ref time_et startTime,
        [In, Out] bool bStopTime, [In, Out] ref time_et stopTime, [MarshalAs(UnmanagedType.LPStr)] string channelsList, [In] uint lpdwGraphTimePixelResolution, [In, Out] ref uint noLogs, [In, Out] IntPtr times,
        [In, Out] IntPtr values, [In, Out, MarshalAs(UnmanagedType.LPStr)] StringBuilder textBuffer, [In, Out] ref uint textSize, [In, Out] ref bool bLive, [In, Out] ref time_et textLogsLastUpdated);

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Store_Disconnect([In] int connectionID, [MarshalAs(UnmanagedType.LPStr)] string host);

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool Store_Get_System_Time([In] int connectionID, [MarshalAs(UnmanagedType.LPStr)] string host, [In, Out] ref time_et lpTime);


        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Store_Get_System_Time_And_TimeZone_Info([In] int connectionID, [MarshalAs(UnmanagedType.LPStr)] string host, [In, Out] ref time_et lpTime, [In, Out] ref TIME_ZONE_INFORMATION lpTimeZoneBias);


        /// <summary>
        /// Passes straight through. The ref arguments carry the native results back, such as logs
        /// and textSize, which a caller can use to size the arrays and text passed to
        /// StoreGetChannelSeries.
        /// </summary>
        public static bool StoreGetInfo(int connectionID, string serverName, bool bStartTime, ref time_et startTime, bool bStopTime, ref time_et stopTime,
        ref uint logs, ref uint textSize, ref bool bLive)
        {
            return Store_Get_Info(connectionID, serverName, bStartTime, ref startTime, bStopTime, ref stopTime, ref logs, ref textSize, ref bLive);
        }



        /// <summary>
        /// Reads a named text section. textSize goes in as the expected length and comes back as
        /// the native call sets it. The StringBuilder gets one extra char for the terminator, and
        /// Convert.ToInt32 throws OverflowException if textSize exceeds int.MaxValue. textBuffer is
        /// set even when the call fails.
        /// </summary>
        public static bool StoreGetTextSection(int connectionID, string serverName, string sectionName, ref string textBuffer, ref uint textSize)
        {
            var stringBuilder = new StringBuilder(Convert.ToInt32(textSize) + 1);
            var ret = Store_Get_TextSection(connectionID, serverName, sectionName, stringBuilder, ref textSize);

            textBuffer = stringBuilder.ToString();
            return ret;
        }

        /// <summary>
        /// Reads raw series for the listed channels. Buffers are sized from the caller's arrays,
        /// and the copies below write that many entries, so values must hold at least noLogs times
        /// the channel count floats and times at least noLogs entries.
        /// </summary>
        public static bool StoreGetChannelSeries(int connectionID, string serverName, bool bStartTime, ref time_et startTime,
        bool bStopTime, ref time_et stopTime, string channelsList, ref uint noLogs, ref time_et[] times, ref float[] values, ref string textBuffer, ref uint textSize, ref bool bLive)
        {
            bool ret = false;

            IntPtr valuesPtr = Marshal.AllocHGlobal(values.Length * Marshal.SizeOf(typeof(float)));
            IntPtr timesPtr = Marshal.AllocHGlobal(times.Length * Marshal.SizeOf(typeof(time_et)));
            var stringBuilder = new StringBuilder(Convert.ToInt32(textSize) + 1);

            ret = Store_Get_Channel_Series(connectionID, serverName, bStartTime, ref startTime, bStopTime, ref stopTime, channelsList, ref noLogs, timesPtr, valuesPtr, stringBuilder, ref textSize, ref bLive);
            // On failure both buffers are freed, and the caller's arrays and textBuffer keep their
            // old contents.
            if (!ret)
            {
                Marshal.FreeHGlobal(valuesPtr);
                Marshal.FreeHGlobal(timesPtr);
                return ret;
            }

            // Values come back as one flat block: with noLogs 10 and channelsList "1,2,3", the
            // copy moves 30 floats into values starting at index 0.
            var channelCount = CountChannels(channelsList);

            Marshal.Copy(valuesPtr, values, 0, (Convert.ToInt32(noLogs) * channelCount));
            for (int i = 0; i < Convert.ToInt32(noLogs); i++)
            {
                IntPtr data;
                // On a 64-bit process IntPtr.ToInt32 throws when the address does not fit in an
                // int, so there the offset is added to the 64-bit value.
                if (Is64Bit())
                {
#pragma warning disable CS0675
                    data = new IntPtr(timesPtr.ToInt64() + (i * Marshal.SizeOf(typeof(time_et))));
#pragma warning restore CS0675
                }
                else
                {
                    data = new IntPtr(timesPtr.ToInt32() + (i * Marshal.SizeOf(typeof(time_et))));
                }
                // Each time_et is marshalled on its own at offset i times its size; for example,
                // record 2 starts at 2 * sizeof(time_et).
                times[i] = (time_et)Marshal.PtrToStructure(data, typeof(time_et));
            }

            textBuffer = stringBuilder.ToString();
            Marshal.FreeHGlobal(valuesPtr);
            Marshal.FreeHGlobal(timesPtr);
            return ret;
        }


        /// <summary>
        /// Graph version of StoreGetChannelSeries. It passes the pixel resolution to the native
        /// call, receives open/close pairs for both times and values, and also returns when the
        /// text logs were last updated. channelsList is passed by ref but is only read here.
        /// </summary>
        public static bool StoreGetGraphFilteredChannelValues(int connectionID, string serverName, bool bStartTime, ref time_et startTime, bool bStopTime, ref time_et stopTime, ref string channelsList, uint graphTimePixelResolution, ref uint noLogs, ref time_et_open_close[] times, ref fvalue_open_close[] values, ref string textBuffer, ref uint textSize, ref bool bLive, ref time_et textLogsLastUpdated)
        {
            bool ret = false;
            IntPtr valuesPtr = Marshal.AllocHGlobal(values.Length * Marshal.SizeOf(typeof(float)) * Marshal.SizeOf(typeof(fvalue_open_close)));
            IntPtr timesPtr = Marshal.AllocHGlobal(times.Length * Marshal.SizeOf(typeof(long)) * Marshal.SizeOf(typeof(time_et_open_close)));
            var stringBuilder = new StringBuilder(Convert.ToInt32(textSize) + 1);

            // Any exception from the native call, such as a missing DLL or entry point, is treated
            // as a plain failure, so the buffers are still freed below.
            try
            {
                ret = Store_Get_GraphFiltered_Channel_Series(connectionID, serverName, bStartTime, ref startTime, bStopTime, ref stopTime, channelsList, graphTimePixelResolution, ref noLogs, timesPtr, valuesPtr, stringBuilder, ref textSize, ref bLive, ref textLogsLastUpdated);
            }
            catch (Exception)
            {
                ret = false;
            }

            if (!ret)
            {
                Marshal.FreeHGlobal(valuesPtr);
                Marshal.FreeHGlobal(timesPtr);
                return ret;
            }

            // The count comes from the string, so with noLogs 4 and "1,2," the first loop reads 8
            // value structs and the second reads 4 time structs.
            var channelCountFromString = CountChannels(channelsList);

            // Values are copied struct by struct, not as one block, because each entry is an
            // fvalue_open_close structure rather than a single float.
            for (int i = 0; i < (Convert.ToInt32(noLogs) * channelCountFromString); i++)
            {
                IntPtr data;
                if (Is64Bit())
                {
#pragma warning disable CS0675
                    data = new IntPtr(valuesPtr.ToInt64() + (i * Marshal.SizeOf(typeof(fvalue_open_close))));
#pragma warning restore CS0675
                }
                else
                {
                    data = new IntPtr(valuesPtr.ToInt32() + (i * Marshal.SizeOf(typeof(fvalue_open_close))));
                }
                values[i] = (fvalue_open_close)Marshal.PtrToStructure(data, typeof(fvalue_open_close));
            }
            for (int i = 0; i < Convert.ToInt32(noLogs); i++)
            {
                IntPtr data;
                if (Is64Bit())
                {
#pragma warning disable CS0675
                    data = new IntPtr(timesPtr.ToInt64() + (i * Marshal.SizeOf(typeof(time_et_open_close))));
#pragma warning restore CS0675
                }
                else
                {
                    data = new IntPtr(timesPtr.ToInt32() + (i * Marshal.SizeOf(typeof(time_et_open_close))));
                }
                times[i] = (time_et_open_close)Marshal.PtrToStructure(data, typeof(time_et_open_close));
            }

            textBuffer = stringBuilder.ToString();
            Marshal.FreeHGlobal(valuesPtr);
            Marshal.FreeHGlobal(timesPtr);
            return ret;
        }

        /// <summary>
        /// Pass-through that returns the native int result and fills the time and time-zone
        /// structs.
        /// </summary>
        public static int StoreGetSystemTimeAndTimeZoneInfo(int connectionID, string server, ref time_et lpTime, ref TIME_ZONE_INFORMATION lpTimeZoneInfo)
        {
            return Store_Get_System_Time_And_TimeZone_Info(connectionID, server, ref lpTime, ref lpTimeZoneInfo);
        }

        /// <summary>
        /// Counts the entries in a comma list whose first char is a digit. Trailing commas are cut
        /// first, so "1,2,A3,," becomes "1,2,A3" and gives 2. An empty string gives 0, and entries
        /// with a leading space are not counted.
        /// </summary>
        private static int CountChannels(string channels)
        {
            int total = 0;

            channels = channels.TrimEnd(new[] { ',' });
            var channelList = channels.Split(',');
            if (channelList.Length == 0)
                return 0;

            foreach (var channel in channelList)
            {
                if (channel.Length > 0 && Char.IsNumber(channel.ToCharArray()[0]))
                    total = total + 1;
            }
            return total;
        }

        /// <summary>
        /// Finds export options for a log. It looks for *.webhmi.mec in the ORC_REPLAY_OPTIONS
        /// folder resolved from the log path, and falls back to the folder resolved from the
        /// current directory when the first is missing or has no match. IO errors are swallowed and
        /// leave the list empty, which ends in a FileNotFoundException naming both folders;
        /// otherwise the first file GetFiles returns is read.
        /// </summary>
        public static DataExportSettings ReadDataExportSettingsRelativeToLog(string logFilePath)
        {
            var chl_folder = GetDirectory(logFilePath, "ORC_REPLAY_OPTIONS");
            var dataexportFiles = new string[] { };
            try
            {
                if (!Directory.Exists(chl_folder) || Directory.GetFiles(chl_folder, "*.webhmi.mec").Length == 0)
                    chl_folder = GetDirectory(".", "ORC_REPLAY_OPTIONS");
                dataexportFiles = Directory.GetFiles(chl_folder, "*.webhmi.mec");
            }
            catch (Exception) { }
            if (dataexportFiles.Length == 0)
                throw new FileNotFoundException("No .webhmi.mec file found in " + GetDirectory(logFilePath, "ORC_REPLAY_OPTIONS") + " or fallback folder " + GetDirectory(".", "ORC_REPLAY_OPTIONS"));

            return Export.ReadDataExportSettingsFromFile(dataexportFiles.FirstOrDefault());
        }

        /// <summary>
        /// Runs an export with the options file found for the log and returns the output path that
        /// ExportData gives back.
        /// </summary>
        public static string DefaultDataExport(string logFilePath)
        {
            var settings = ReadDataExportSettingsRelativeToLog(logFilePath);
            return ExportData(settings, logFilePath);
        }

        /// <summary>
        /// Writes the settings to dataexport.mec, runs the tool on that file and the log, then
        /// returns Destination.TemporaryFilePath. Errors from either step propagate, so a failed
        /// run returns nothing.
        /// </summary>
        public static string ExportData(DataExportSettings settings, string logFilePath)
        {
            var mecFilePath = Export.CreateMecFileFromSettings(settings);
            Export.GenerateExportFile(mecFilePath, logFilePath);
            var dataFilePath = settings.Destination.TemporaryFilePath;

            return dataFilePath;
        }

        /// <summary>
        /// Returns the channel list names, which are the *.chl file names without their extension.
        /// They come from ORC_REPLAY_OPTIONS\CHANLIST beside the log, or from the same folder under
        /// the current directory when the first is missing or empty. IO errors give an empty list
        /// rather than an exception.
        /// </summary>
        public static List<string> GetChannelLists(string logFilePath)
        {
            var chl_folder = GetDirectory(logFilePath, "ORC_REPLAY_OPTIONS") + "\\" + "CHANLIST";
            var chlFiles = new string[] { };
            try
            {
                if (!Directory.Exists(chl_folder) || Directory.GetFiles(chl_folder, "*.chl").Length == 0)
                    chl_folder = GetDirectory(".", "ORC_REPLAY_OPTIONS") + "\\" + "CHANLIST";
                chlFiles = Directory.GetFiles(chl_folder, "*.chl");
            }
            catch (Exception) { }

            return chlFiles.Select(ch => Path.GetFileNameWithoutExtension(ch)).ToList();
        }
    }
}
