/*
 * Holds the settings for a replay data export as a tree of plain option objects, and moves them
 * between managed code, a native options file and an external export tool. Settings come either
 * from a native file, read into an IBMR_CONFIG struct and converted with toExportSettings, or from
 * code through DefaultDataExportSettings. To export, CreateMecFileFromSettings converts the
 * settings to that struct with toConfigStruct and writes it as dataexport.mec. GenerateExportFile
 * then runs datae_lt.exe on that file and a log file and blocks until the tool ends. Folders are
 * resolved through Replication.GetDirectory and created when absent.
 */
using Telrelor.Scada.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.Replays.DataExport
{
    public class DataExportSettings
    {
        public SourceSettings Source { get; set; }
        public ContentSettings Content { get; set; }
        public DestinationSettings Destination { get; set; }
        public LegacyStructures Legacy { get; set; }

        /// <summary>
        /// Gives every branch and every nested DataSheet part a fresh object, so a chain such as
        /// Content.DataSheet.Filter.FilterType can be set without null checks. All values inside
        /// keep their type defaults (false, zero, null), so ChannelsToExport and CustomHeader stay
        /// null here.
        /// </summary>
        public DataExportSettings()
        {
            Source = new SourceSettings();
            Destination = new DestinationSettings();
            Content = new ContentSettings();
            Legacy = new LegacyStructures();

            Content.LoggerHeaderSheet = new LoggerHeaderSheetSettings();
            Content.TextLogHeaderSheet = new TextLogHeaderSheetSettings();
            Content.DataSheet = new DataSheetSettings();
            Content.DataSheet.ColumnHeaders = new ColumnHeadersSettings();
            Content.DataSheet.DateTimeColumn = new DateTimeColumnSettings();
            Content.DataSheet.Filter = new FilterSettings();
            Content.DataSheet.TextLogs = new TextLogsSettings();
            Content.DataSheet.Misc = new MiscSettings();
        }

        /// <summary>
        /// Builds a complete set of starting values. Unlike the constructor, it sets
        /// ChannelsToExport to an empty list and CustomHeader to an empty string.
        /// FilterSettings.SkipValue, Destination.FileName and every Legacy array are still left
        /// null.
        /// </summary>
        public static DataExportSettings DefaultDataExportSettings()
        {
            var defaultContent = new ContentSettings
            {
                ChannelsToExport = new List<ChannelRange>(),
                CustomHeader = "",
                DataSheet = new DataSheetSettings
                {
                    ColumnHeaders = new ColumnHeadersSettings
                    {
                        Export = true,
                        ExportTags = true,
                        ExportUnits = false
                    },
                    DateTimeColumn = new DateTimeColumnSettings
                    {
                        DateTimeFormat = 0,
                        DisplayDate = true,
                        Export = true,
                        MSCol = false,
                        TimeBaseType = TimeBaseTypes.Absolute,
                        TimeUnit = ExportTimeUnits.Seconds
                    },
                    Export = true,
                    Filter = new FilterSettings
                    {
                        FilterType = FilterTypes.ExportAll
                    },
                    Misc = new MiscSettings
                    {
                        Statistics = false,
                        VEAsZero = false
                    },
                    TextLogs = new TextLogsSettings
                    {
                        Export = false,
                        UserSeparateRow = false
                    }
                },
                ExportChannelHeaderSheet = false,
                HeaderType = DataExportHeaderTypes.None,
                LoggerHeaderSheet = new LoggerHeaderSheetSettings
                {
                    Export = false
                },
                TextLogHeaderSheet = new TextLogHeaderSheetSettings
                {
                    DateTimeFormat = 0,
                    Export = false,
                    ExportTextLogsDateTime = false
                }
            };

            // Output defaults are XLSX with several files allowed, a comma delimiter, CR LF line
            // ends, and values 15 wide with 2 decimals; Template is left null.
            var defaultDestinationSettings = new DestinationSettings
            {
                Delimiter = ",",
                EndLine = "\r\n",
                FileType = FileTypes.XLSX,
                MultipleExcelFiles = true,
                Template = null,
                ValuePrecision = 2,
                ValueWidth = 15
            };

            LegacyStructures defaultLegacy = new LegacyStructures();

            SourceSettings defaultSourceSettings = new SourceSettings
            {
                ChannelListSource = "",
                ExportChannelSelection = ExportSelection.AllChannels,
                FromDate = new DateTime(1970, 1, 1),
                ToDate = new DateTime(1970, 1, 1),
                UseStartDate = false,
                UseStopDate = false
            };

            // The object initializer runs after the parameterless constructor, so the empty
            // branches that constructor creates are replaced by the ones built above.
            var defaultDataExportSettings = new DataExportSettings
            {
                Content = defaultContent,
                Destination = defaultDestinationSettings,
                Legacy = defaultLegacy,
                Source = defaultSourceSettings
            };

            return defaultDataExportSettings;
        }
    }

    public class SourceSettings
    {
        public ExportSelection ExportChannelSelection { get; set; }
        public string ChannelListSource { get; set; }
        public bool UseStartDate { get; set; }
        public bool UseStopDate { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
    }

    public class ContentSettings
    {
        public DataExportHeaderTypes HeaderType { get; set; }
        public string CustomHeader { get; set; }
        public List<ChannelRange> ChannelsToExport { get; set; }
        public LoggerHeaderSheetSettings LoggerHeaderSheet { get; set; }
        public bool ExportChannelHeaderSheet { get; set; }
        public TextLogHeaderSheetSettings TextLogHeaderSheet { get; set; }
        public DataSheetSettings DataSheet { get; set; }
    }

    /// <summary>
    /// A prefix with a numeric From and To; ContentSettings.ChannelsToExport holds a list of these.
    /// </summary>
    public class ChannelRange
    {
        public string ChannelPrefix { get; set; }
        public int From { get; set; }
        public int To { get; set; }
    }

    public class LoggerHeaderSheetSettings
    {
        public bool Export { get; set; }
    }

    public class TextLogHeaderSheetSettings
    {
        public bool Export { get; set; }
        public bool ExportTextLogsDateTime { get; set; }
        public int DateTimeFormat { get; set; }
    }

    public class DataSheetSettings
    {
        public bool Export { get; set; }
        public ColumnHeadersSettings ColumnHeaders { get; set; }
        public DateTimeColumnSettings DateTimeColumn { get; set; }
        public FilterSettings Filter { get; set; }
        public TextLogsSettings TextLogs { get; set; }
        public MiscSettings Misc { get; set; }
    }

    public class ColumnHeadersSettings
    {
        public bool Export { get; set; }
        public bool ExportTags { get; set; }
        public bool ExportUnits { get; set; }
    }

    public class DateTimeColumnSettings
    {
        public bool Export { get; set; }
        public TimeBaseTypes TimeBaseType { get; set; }
        public bool DisplayDate { get; set; }
        public int DateTimeFormat { get; set; }
        public ExportTimeUnits TimeUnit { get; set; }
        public bool MSCol { get; set; }
    }

    public class FilterSettings
    {
        public FilterTypes FilterType { get; set; }
        /// <summary>
        /// Nullable, so an unset skip value stays distinct from zero; the defaults leave it null
        /// with FilterType ExportAll.
        /// </summary>
        public int? SkipValue { get; set; }
    }

    public class TextLogsSettings
    {
        public bool Export { get; set; }
        public bool UserSeparateRow { get; set; }
    }

    public class MiscSettings
    {
        public bool Statistics { get; set; }
        public bool VEAsZero { get; set; }
    }

    public class DestinationSettings
    {
        /// <summary>
        /// Backing field for TemporaryFilePath; it is null until the getter first runs.
        /// </summary>
        private string temporaryFilePath;
        public string FileName { get; set; }
        public string TemporaryFilePath
        {
            get
            {
                // The name is made once per instance and then reused, so every later read gets the
                // same path, including the one ExportData makes after the tool has run. The
                // extension is FileType's enum name, so XLSX gives 32 hex digits followed by
                // .XLSX.
                if (temporaryFilePath == null)
                {
                    // A new name in the temp folder with the file type added; no file is made.
                    temporaryFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "." + FileType.ToString();
                }
                return temporaryFilePath;
            }
            set
            {

            }
        }
        public FileTypes FileType { get; set; }
        public string Delimiter { get; set; }
        public string EndLine { get; set; }
        public int ValueWidth { get; set; }
        public int ValuePrecision { get; set; }
        public bool MultipleExcelFiles { get; set; }
        public string Template { get; set; }
    }

    /// <summary>
    /// Raw fields kept next to the structured settings; the arrays start null and nothing in this
    /// file fills them.
    /// </summary>
    public class LegacyStructures
    {
        public byte TitleType { get; set; }
        public byte AppendOn { get; set; }
        public int MultiplePeriods { get; set; }
        public int CopyMultiplePeriods { get; set; }
        public int DeleteMultiplePeriods { get; set; }
        public Byte[] Expresions { get; set; }
        public byte[] ExpressionChannel { get; set; }
        public int[] ValueTypes { get; set; }
        public Byte[] Formats { get; set; }
        public Byte[] Periods { get; set; }
        public Byte[] PeriodName { get; set; }
        public byte ShellOpen { get; set; }
    }

    /// <summary>
    /// Static bridge to the native options reader and writer and to the external export tool; it
    /// keeps no state between calls.
    /// </summary>
    public static class Export
    {
        /// <summary>
        /// Fills the given struct from the named options file; ReadDataExportSettingsFromFile takes
        /// a result above zero as success.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int Read_Export_Options([MarshalAs(UnmanagedType.LPStr)] string fileName, [In, Out] ref IBMR_CONFIG pExportConfig);

        /// <summary>
        /// Writes go through CreateMecFileFromStruct, which passes the struct's marshalled size as
        /// the last argument.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Write_Export_Options([MarshalAs(UnmanagedType.LPStr)] string fileName, [In, Out] ref IBMR_CONFIG pExportConfig, [In] int size);

        /// <summary>
        /// Reads a native options file and converts it to settings. Any result of zero or below,
        /// whatever its cause, is raised as a FileNotFoundException with no message or file name.
        /// </summary>
        public static DataExportSettings ReadDataExportSettingsFromFile(string exportFilePath)
        {
            var cfg = new IBMR_CONFIG();
            if (Read_Export_Options(exportFilePath, ref cfg) > 0)
            {
                return cfg.toExportSettings();
            }
            throw new FileNotFoundException();
        }

        /// <summary>
        /// Runs datae_lt.exe from the BIN folder with the log file and the options file as its two
        /// arguments, in that order, and blocks until it ends. It first makes sure
        /// REPLAY_OPTIONS\CHANLIST exists; CreateDirectory also creates any missing parent folders.
        /// </summary>
        public static void GenerateExportFile(string exportFileName, string logFileName)
        {
            var chlDirectory = Replication.Replication.GetDirectory(".", "REPLAY_OPTIONS") + @"\" + "CHANLIST";
            if (!Directory.Exists(chlDirectory))
            {
                Directory.CreateDirectory(chlDirectory);
            }

            string exePath = $@"{Replication.Replication.GetDirectory(".", "BIN")}\{"datae_lt.exe"}";
            // Double quotes are removed so that each path stays one quoted argument. A null path
            // becomes empty quotes, so null and a.mec give "" "a.mec".
            var safeLogFileName = logFileName?.Replace("\"", "");
            var safeExportFileName = exportFileName?.Replace("\"", "");
            string args = $@"""{safeLogFileName}"" ""{safeExportFileName}""";

            using Process datae_lt = Process.Start(exePath, args);
            // Waits up to five minutes. A tool still running after that is stopped, and its exit
            // code then reports the error below.
            if (!datae_lt.WaitForExit(300000))
            {
                // Kill only asks the process to end. The wait after it lets ExitCode be read,
                // because ExitCode throws while the process is still running.
                datae_lt.Kill();
                datae_lt.WaitForExit();
            }
            // Any non-zero code, including one from a killed run, becomes a generic Exception that
            // carries the number.
            if (datae_lt.ExitCode != 0)
            {
                throw new Exception("An error has occured in Data Export: Error code " + datae_lt.ExitCode);
            }
        }

        /// <summary>
        /// Writes the struct to ORC_REPLAY_OPTIONS\dataexport.mec and returns that path. The name
        /// is fixed, so every call targets the same file.
        /// </summary>
        public static string CreateMecFileFromStruct(IBMR_CONFIG config)
        {
            var mecDirectory = Replication.Replication.GetDirectory(".", "ORC_REPLAY_OPTIONS");
            if (!Directory.Exists(mecDirectory))
            {
                Directory.CreateDirectory(mecDirectory);
            }

            string fileName = mecDirectory + @"\" + "dataexport.mec";

            // The struct's marshalled size is passed with it. A result of zero or below becomes an
            // IOException naming the file.
            if (Write_Export_Options(fileName, ref config, Marshal.SizeOf<IBMR_CONFIG>()) <= 0)
            {
                throw new IOException("The export options could not be written to " + fileName);
            }
            return fileName;
        }

        /// <summary>
        /// Converts the settings with toConfigStruct and writes them; ExportData calls this before
        /// it starts the tool.
        /// </summary>
        public static string CreateMecFileFromSettings(DataExportSettings settings)
        {
            var config = settings.toConfigStruct();
            return CreateMecFileFromStruct(config);
        }
    }
}
