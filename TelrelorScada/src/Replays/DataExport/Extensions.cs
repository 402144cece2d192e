/*
 * Converts between the native IBMR_CONFIG export structure and the managed DataExportSettings
 * object, and between fixed-size ASCII byte buffers and strings. toExportSettings reads each
 * struct field into its matching settings property, and toConfigStruct writes them back. On the
 * way back, strings go into zero-padded arrays of fixed sizes through toArrayOfBytes; on the way
 * in, toASCIIString cuts each buffer at its first zero byte. The replay-type options travel as one
 * byte of Flags bits, which the two conversion methods unpack and pack. getBytes serializes a
 * finished struct into a managed byte array through a temporary unmanaged buffer.
 */
using Telrelor.Scada.Common;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using static Telrelor.Scada.Common.Common;

namespace Telrelor.Scada.Replays.DataExport
{
    public static class Extensions
    {
        /// <summary>
        /// Converts IBMR_CONFIG struct defined in cexports.h to managed DataExportSettings object
        /// </summary>
        /// <param name="config">IBMR_CONFIG object from cexports.h</param>
        /// <returns>DataExportSettings managed version of given IBMR_CONFIG structure</returns>
        public static DataExportSettings toExportSettings(this IBMR_CONFIG config)
        {
            // The nested Source, Legacy, Content and Destination objects are dereferenced directly
            // below, so they must already exist after construction; otherwise a
            // NullReferenceException is thrown.
            DataExportSettings settings = new DataExportSettings();
            // Casting a byte to an enum does no range check, so a value the enum does not define
            // passes through unchanged.
            settings.Source.ExportChannelSelection = (ExportSelection)config.replay_sel;
            settings.Source.ChannelListSource = config.chanlist.toASCIIString();
            // Convert.ToBoolean on a number gives false for zero and true for any other value.
            settings.Source.UseStartDate = Convert.ToBoolean(config.start_on);
            settings.Source.UseStopDate = Convert.ToBoolean(config.stop_on);
            settings.Legacy.AppendOn = config.append_on;
            settings.Source.FromDate = TimeetToDateTime(config.start_time);
            settings.Source.ToDate = TimeetToDateTime(config.stop_time);
            // Every element of rep_chan becomes one ChannelRange. The prefix keeps only the bytes
            // before the first zero, so a prefix buffer of 'A',0 yields "A".
            settings.Content.ChannelsToExport = config.rep_chan.Select(ch => new ChannelRange()
            {
                ChannelPrefix = ch.prefix.TakeWhile(b => !b.Equals(default(byte))).ToArray().toASCIIString(),
                From = ch.from,
                To = ch.to
            }).ToList();
            settings.Content.CustomHeader = config.title.toASCIIString();
            settings.Content.DataSheet.DateTimeColumn.DisplayDate = Convert.ToBoolean(config.date_display);
            settings.Content.TextLogHeaderSheet.DateTimeFormat = Convert.ToInt32(config.hw_longdateformat);
            settings.Content.TextLogHeaderSheet.ExportTextLogsDateTime = Convert.ToBoolean(config.thw_date_display);
            settings.Content.DataSheet.ColumnHeaders.ExportUnits = Convert.ToBoolean(config.data_logs_col_hdr_units);
            settings.Content.DataSheet.DateTimeColumn.DateTimeFormat = Convert.ToInt32(config.nLongDateFormat);
            settings.Content.DataSheet.DateTimeColumn.Export = Convert.ToBoolean(config.datetime_cols);
            settings.Content.DataSheet.DateTimeColumn.MSCol = Convert.ToBoolean(config.ms_col);
            // These enum casts are unchecked, like the one for replay_sel.
            settings.Content.DataSheet.DateTimeColumn.TimeBaseType = (TimeBaseTypes)Convert.ToInt32(config.time_base);
            settings.Content.DataSheet.DateTimeColumn.TimeUnit = (ExportTimeUnits)Convert.ToInt32(config.time_unit);
            settings.Content.DataSheet.Filter.FilterType = (FilterTypes)Convert.ToInt32(config.skip_type);
            settings.Content.DataSheet.Filter.SkipValue = Convert.ToInt32(config.replay_speed);
            // replay_type is one byte of bit flags, and each HasFlag test turns one bit into one
            // boolean setting; toConfigStruct packs the same eight bits back.
            Flags replayType = ((Flags)config.replay_type);
            settings.Content.DataSheet.Export = replayType.HasFlag(Flags.ORT_DATA);
            settings.Content.DataSheet.Misc.Statistics = replayType.HasFlag(Flags.ORT_STATS);
            settings.Content.DataSheet.TextLogs.Export = replayType.HasFlag(Flags.ORT_TEXT);
            settings.Content.DataSheet.TextLogs.UserSeparateRow = replayType.HasFlag(Flags.ORT_TEXT_NL);
            settings.Content.DataSheet.ColumnHeaders.Export = replayType.HasFlag(Flags.ORT_COLUMN_HEADER);
            settings.Content.DataSheet.ColumnHeaders.ExportTags = replayType.HasFlag(Flags.ORT_TAGS_HEADER);
            settings.Content.LoggerHeaderSheet.Export = replayType.HasFlag(Flags.ORT_LOG_HEADER);
            settings.Content.ExportChannelHeaderSheet = replayType.HasFlag(Flags.ORT_CHANS_HEADER);
            settings.Content.DataSheet.Misc.VEAsZero = Convert.ToBoolean(config.bReportNegValuesAsZero);
            settings.Content.HeaderType = (DataExportHeaderTypes)Convert.ToInt32(config.header_on);
            settings.Content.TextLogHeaderSheet.Export = Convert.ToBoolean(config.text_header_worksheet);
            settings.Destination.Delimiter = config.sepstring.toASCIIString();
            settings.Destination.EndLine = config.eolstring.toASCIIString();
            settings.Destination.FileName = config.file_name.toASCIIString();
            settings.Destination.FileType = (FileTypes)Convert.ToInt32(config.file_type);
            settings.Destination.MultipleExcelFiles = Convert.ToBoolean(config.split_files);
            // The template name is read only when excel_template is nonzero; otherwise Template
            // becomes null. A null Template is what makes toConfigStruct write excel_template as
            // 0.
            settings.Destination.Template = Convert.ToBoolean(config.excel_template) ? config.template_name.toASCIIString() : null;
            settings.Destination.ValueWidth = Convert.ToInt32(config.value_width);
            settings.Destination.ValuePrecision = Convert.ToInt32(config.value_precision);
            // Legacy fields are copied with no conversion, so they keep the struct's own field
            // types.
            settings.Legacy.TitleType = config.title_type;
            settings.Legacy.MultiplePeriods = config.bMultPeriod;
            settings.Legacy.CopyMultiplePeriods = config.bMultPeriodCopy;
            settings.Legacy.DeleteMultiplePeriods = config.bMultPeriodDelete;
            settings.Legacy.Expresions = config.expresions;
            settings.Legacy.ExpressionChannel = config.expr_channel;
            settings.Legacy.ValueTypes = config.nValueType;
            settings.Legacy.Formats = config.format;
            settings.Legacy.Periods = config.periods;
            settings.Legacy.PeriodName = config.period_name;
            settings.Legacy.ShellOpen = config.shell_open;

            return settings;
        }

        /// <summary>
        /// Converts defined in cexport.h IBMR_CONFIG structure to array of bytes
        /// </summary>
        /// <param name="config">IBMR_CONFIG object from cexports.h</param>
        /// <returns>Array of bytes from given IBMR_CONFIG structure</returns>
        public static byte[] getBytes(this IBMR_CONFIG config)
        {
            // Marshal.SizeOf gives the unmanaged layout size of the struct, which sets both the
            // unmanaged buffer and the returned array length.
            int size = Marshal.SizeOf(config);
            IntPtr ptr = Marshal.AllocHGlobal(size);
            byte[] bytes = new byte[size];
            try
            {
                Marshal.StructureToPtr(config, ptr, true);
                // Copies the marshalled layout into the managed array. If StructureToPtr throws,
                // the exception propagates after the finally block frees the buffer.
                Marshal.Copy(ptr, bytes, 0, size);
            }
            finally
            {
                // The unmanaged buffer is released before returning, also when marshalling throws;
                // only the managed copy leaves this method.
                Marshal.FreeHGlobal(ptr);
            }
            return bytes;
        }

        /// <summary>
        /// Converts managed DataExportSettings object to defined in cexports.h IBMR_CONFIG structure
        /// </summary>
        /// <param name="settings">DataExportSettings data export settings object</param>
        /// <returns>IBMR_CONFIG data from given DataExportSettings object</returns>
        public static IBMR_CONFIG toConfigStruct(this DataExportSettings settings)
        {
            // Fields not assigned below keep their default values.
            IBMR_CONFIG config = new IBMR_CONFIG();

            config.replay_sel = (byte)settings.Source.ExportChannelSelection;
            // Each string field is written into a buffer of fixed length. Text at or beyond that
            // length is cut to fill the buffer exactly, with no terminating zero.
            config.chanlist = settings.Source.ChannelListSource.toArrayOfBytes(256);
            // Convert.ToInt32 throws OverflowException if the converted time falls outside the
            // Int32 range.
            config.start_time = Convert.ToInt32(DateTimeToTimeet(settings.Source.FromDate));
            config.stop_time = Convert.ToInt32(DateTimeToTimeet(settings.Source.ToDate));
            config.start_on = Convert.ToByte(settings.Source.UseStartDate);
            config.stop_on = Convert.ToByte(settings.Source.UseStopDate);
            config.append_on = settings.Legacy.AppendOn;
            // The array always has 16 slots, and the loop writes slot i directly. More than 16
            // ranges throw IndexOutOfRangeException, and fewer leave the rest at their defaults.
            config.rep_chan = new CHAN_RANGE[16];
            for (int i = 0; i < settings.Content.ChannelsToExport.Count; i++)
            {
                CHAN_RANGE cr = new CHAN_RANGE();
                // The prefix buffer is two bytes long: "A" becomes 'A',0, "AB" fills both bytes
                // with no terminator, and "ABC" is cut to "AB".
                cr.prefix = settings.Content.ChannelsToExport.ElementAt(i).ChannelPrefix.toArrayOfBytes(2);
                // Convert.ToUInt16 throws OverflowException for From or To values below 0 or above
                // 65535.
                cr.from = Convert.ToUInt16(settings.Content.ChannelsToExport.ElementAt(i).From);
                cr.to = Convert.ToUInt16(settings.Content.ChannelsToExport.ElementAt(i).To);
                config.rep_chan[i] = cr;
            }
            config.title = settings.Content.CustomHeader.toArrayOfBytes(2049);
            config.date_display = Convert.ToByte(settings.Content.DataSheet.DateTimeColumn.DisplayDate);
            config.nLongDateFormat = Convert.ToUInt32(settings.Content.DataSheet.DateTimeColumn.DateTimeFormat);
            config.thw_date_display = Convert.ToByte(settings.Content.TextLogHeaderSheet.ExportTextLogsDateTime);
            config.data_logs_col_hdr_units = Convert.ToByte(settings.Content.DataSheet.ColumnHeaders.ExportUnits);
            // DateTimeFormat must be between 0 and 255 here, or Convert.ToByte throws
            // OverflowException.
            config.hw_longdateformat = Convert.ToByte(settings.Content.TextLogHeaderSheet.DateTimeFormat);
            config.datetime_cols = Convert.ToByte(settings.Content.DataSheet.DateTimeColumn.Export);
            config.ms_col = Convert.ToByte(settings.Content.DataSheet.DateTimeColumn.MSCol);
            config.time_base = Convert.ToByte(settings.Content.DataSheet.DateTimeColumn.TimeBaseType);
            config.time_unit = Convert.ToByte(settings.Content.DataSheet.DateTimeColumn.TimeUnit);
            config.skip_type = Convert.ToByte(settings.Content.DataSheet.Filter.FilterType);
            // SkipValue must fit in 0..65535 for Convert.ToUInt16.
            config.replay_speed = Convert.ToUInt16(settings.Content.DataSheet.Filter.SkipValue);

            // ORs together the flag for each true setting. For example, if only DataSheet.Export
            // and Misc.Statistics are true, the result is ORT_DATA | ORT_STATS. The combined value
            // must fit in one byte for Convert.ToByte.
            config.replay_type = Convert.ToByte((Flags)(
                (settings.Content.DataSheet.Export ? Flags.ORT_DATA : 0)
                | (settings.Content.DataSheet.Misc.Statistics ? Flags.ORT_STATS : 0)
                | (settings.Content.DataSheet.TextLogs.Export ? Flags.ORT_TEXT : 0)
                | (settings.Content.DataSheet.TextLogs.UserSeparateRow ? Flags.ORT_TEXT_NL : 0)
                | (settings.Content.DataSheet.ColumnHeaders.Export ? Flags.ORT_COLUMN_HEADER : 0)
                | (settings.Content.DataSheet.ColumnHeaders.ExportTags ? Flags.ORT_TAGS_HEADER : 0)
                | (settings.Content.LoggerHeaderSheet.Export ? Flags.ORT_LOG_HEADER : 0)
                | (settings.Content.ExportChannelHeaderSheet ? Flags.ORT_CHANS_HEADER : 0)));
            config.bReportNegValuesAsZero = Convert.ToByte(settings.Content.DataSheet.Misc.VEAsZero);
            config.header_on = Convert.ToByte(settings.Content.HeaderType);
            config.text_header_worksheet = Convert.ToByte(settings.Content.TextLogHeaderSheet.Export);
            // shell_open is always written as 0, so a Legacy.ShellOpen value read by
            // toExportSettings does not carry through a round trip.
            config.shell_open = 0;
            // TAB is stored as TXT with a tab delimiter, so reading the struct back yields
            // FileType TXT. This branch also overwrites Delimiter on the caller's settings object.
            if (settings.Destination.FileType == FileTypes.TAB)
            {
                config.file_type = Convert.ToByte(FileTypes.TXT);
                settings.Destination.Delimiter = "\t";
            }
            else
            {
                config.file_type = Convert.ToByte(settings.Destination.FileType);
            }
            // Three-byte buffers: "\t" becomes 0x09,0,0, and "\r\n" becomes 0x0D,0x0A,0.
            config.sepstring = settings.Destination.Delimiter.toArrayOfBytes(3);
            config.eolstring = settings.Destination.EndLine.toArrayOfBytes(3);
            // The struct's file_name comes from TemporaryFilePath, while toExportSettings fills
            // Destination.FileName from that same buffer.
            config.file_name = settings.Destination.TemporaryFilePath.toArrayOfBytes(1284);
            config.split_files = Convert.ToByte(settings.Destination.MultipleExcelFiles ? 1 : 0);
            config.excel_template = Convert.ToByte(settings.Destination.Template != null);
            // For a null Template, toArrayOfBytes returns a zero-filled 260-byte buffer.
            config.template_name = settings.Destination.Template.toArrayOfBytes(260);
            config.value_width = Convert.ToUInt32(settings.Destination.ValueWidth);
            config.value_precision = Convert.ToUInt32(settings.Destination.ValuePrecision);
            config.title_type = settings.Legacy.TitleType;
            config.bMultPeriod = settings.Legacy.MultiplePeriods;
            config.bMultPeriodCopy = settings.Legacy.CopyMultiplePeriods;
            config.bMultPeriodDelete = settings.Legacy.DeleteMultiplePeriods;
            config.expresions = settings.Legacy.Expresions;
            config.expr_channel = settings.Legacy.ExpressionChannel;
            config.nValueType = settings.Legacy.ValueTypes;
            config.format = settings.Legacy.Formats;
            config.periods = settings.Legacy.Periods;
            config.period_name = settings.Legacy.PeriodName;

            return config;
        }

        /// <summary>
        /// Converts given string to array of bytes with exact given length
        /// </summary>
        /// <param name="text">String to be converted</param>
        /// <param name="arraySize">Length of the array of bytes</param>
        /// <returns>Array of bytes</returns>
        public static byte[] toArrayOfBytes(this string text, int arraySize)
        {
            // The result is always exactly arraySize bytes, and bytes not overwritten stay zero,
            // so a null text gives a zero-filled array.
            byte[] array = new byte[arraySize];
            if (text != null)
            {
                // Encoding.ASCII replaces characters outside ASCII with '?', one byte per
                // character.
                byte[] textArray = Encoding.ASCII.GetBytes(text);
                // Shorter text keeps at least one trailing zero; text of arraySize bytes or more
                // is cut with no terminator. For example, "abc" with size 4 gives 'a','b','c',0,
                // but with size 3 gives 'a','b','c'.
                if (textArray.Length < arraySize)
                {
                    Buffer.BlockCopy(textArray, 0, array, 0, textArray.Length);
                }
                else
                {
                    Buffer.BlockCopy(textArray, 0, array, 0, arraySize);
                }
            }
            return array;
        }

        /// <summary>
        /// Converts array of bytes to ASCII string. Copies only to first byte with zero value if it exists in array.
        /// </summary>
        /// <param name="text">Given array of bytes</param>
        /// <returns>ASCII string</returns>
        public static string toASCIIString(this byte[] text)
        {
            // Array.IndexOf throws ArgumentNullException if the buffer is null.
            int foundIndex = Array.IndexOf(text, (byte)0);
            if (foundIndex != -1)
            {
                // ASCII decodes one byte to one character, so the byte index of the first zero is
                // also the string cut point: 0x41,0x42,0,0x43 gives "AB".
                return Encoding.ASCII.GetString(text).Substring(0, foundIndex);
            }
            // With no zero byte, the whole buffer is decoded, for example a full two-byte channel
            // prefix.
            return Encoding.ASCII.GetString(text);
        }
    }
}
