/*
 * Wraps the native SCADA library ms_scada_native.dll in static methods that read and write channel
 * values, statuses and configurations on a named server. The parsed GetChannelValues and
 * GetChannelConfigs first pass the requested list through GetValidSources, which checks each
 * source name and channel number against the sources reported by MSGetSources. They then call a
 * bulk native function into a 32768-byte buffer and walk that buffer with a running offset, in
 * step with the filtered list. Each source name consumes a six-byte timestamp and each channel
 * number consumes a status or configuration record, unpacked with BitConverter and the CopyByteTo
 * helpers. The Rem read and write methods and the two setters forward straight to native calls,
 * and no state is kept between calls.
 */
using Telrelor.Scada.Common;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Telrelor.Scada.Channels
{
    /// <summary>
    /// Every member is static, so callers use the class only as a holder for the native calls and
    /// their parsers; no instance holds a server or connection.
    /// </summary>
    public class Channels
    {
        public const int PREFIX_SIZE = 2;
        /// <summary>
        /// Sizes are counts of characters; the config parser turns them into UTF-16 byte buffers,
        /// here (15 + 1) * 2 = 32 bytes for a tag.
        /// </summary>
        public const int TAG_SIZE = 15;
        /// <summary>
        /// DESC_SIZE * 2 + 2 gives a 66-byte buffer: 32 UTF-16 characters plus a two-byte
        /// terminator.
        /// </summary>
        public const int DESC_SIZE = 32;
        public const int DIG_DESC_SIZE = 32;
        /// <summary>
        /// MSG_SIZE is used directly as a byte count: alarm messages are read as 32 UTF-8 bytes
        /// straight from the record, not through a native helper.
        /// </summary>
        public const int MSG_SIZE = 32;
        /// <summary>
        /// UNITS_SIZE * 2 + 2 = 18 bytes holds the eight-character units text and its terminator.
        /// </summary>
        public const int UNITS_SIZE = 8;
        public const int OLD_TAG_SIZE = 8;
        public const int OLD_DESC_SIZE = 16;
        public const int OLD_UNITS_SIZE = 4;

        //Info
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, EntryPoint = "GetDir", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetDir([In] string pszServer, [In] string pszDir, [In][Out] StringBuilder dir);
        /// <summary>
        /// The native function writes into the caller's array through a pointer and no length is
        /// passed with it, so the managed callers allocate 32768 bytes beforehand.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "MSGetChannelValues", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MSGetChannelValues([MarshalAs(UnmanagedType.LPStr)] string Host, [MarshalAs(UnmanagedType.LPStr)] string Args, [In][Out] byte[] result);
        /// <summary>
        /// Same calling pattern as MSGetChannelValues, but the buffer holds the 216-byte
        /// configuration records that GetChannelConfigs unpacks.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "MSGetChannelConfigs", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MSGetChannelConfigs([MarshalAs(UnmanagedType.LPStr)] string Host, [MarshalAs(UnmanagedType.LPStr)] string Args, [In][Out] byte[] result);
        /// <summary>
        /// The Get_Channel_ helpers take the whole configuration buffer plus the byte offset of one
        /// record and write a UTF-16 string into the output array; CharSet has no effect here
        /// because every argument is a byte array or an integer.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "Get_Channel_Tag", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Get_Channel_Tag([In] byte[] config, [MarshalAs(UnmanagedType.I4)]int index, [In][Out] byte[] tag);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "Get_Channel_Desc", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Get_Channel_Desc([In] byte[] config, [MarshalAs(UnmanagedType.I4)]int index, [In][Out] byte[] desc);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "Get_Channel_Units", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Get_Channel_Units([In] byte[] config, [MarshalAs(UnmanagedType.I4)] int index, [In][Out] byte[] units);
        /// <summary>
        /// The on and off texts are fetched only for digital channels, and the units only for
        /// analog ones.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "Get_Channel_On_Desc", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Get_Channel_On_Desc([In] byte[] config, [MarshalAs(UnmanagedType.I4)]int index, [In][Out] byte[] desc);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "Get_Channel_Off_Desc", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Get_Channel_Off_Desc([In] byte[] config, [MarshalAs(UnmanagedType.I4)]int index, [In][Out] byte[] desc);


        //Read
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_read_an", CallingConvention = CallingConvention.Cdecl)]
        public static extern int rem_read_an([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, ref float lpValues);
        /// <summary>
        /// This overload shares its entry point with the single-value form above. The array form is
        /// for reading a range from first to last; the array goes to the native side as a pointer
        /// to its first element, like the single value, not by ref.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_read_an", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_read_an([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out][MarshalAs(UnmanagedType.LPArray)] float[] lpValues);
        /// <summary>
        /// Array and ref overloads share the rem_read_stat entry point; the array form passes a
        /// pointer to its first element without a length, so it must already be large enough for
        /// the first..last range.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_read_stat", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_read_stat([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out][MarshalAs(UnmanagedType.LPArray)] MS_D_STATUS[] vb_dig);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_read_stat", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_read_stat([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out] ref MS_D_STATUS vb_dig);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_read_config", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_read_config([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out][MarshalAs(UnmanagedType.LPArray)] MS_CHAN_CONFIG[] vb_bconf);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_read_config", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_read_config([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out] ref MS_CHAN_CONFIG vb_bconf);
        
        //Write
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_write_an", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_write_an([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out][MarshalAs(UnmanagedType.LPArray)] float[] lpValues);
        /// <summary>
        /// The ref float form sends one value and the float[] form above sends a range, both
        /// through the same native symbol.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_write_an", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_write_an([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out] ref float lpValues);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_write_dig", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_write_dig([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out][MarshalAs(UnmanagedType.LPArray)] MS_D_STATUS[] vb_stat);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_write_dig", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_write_dig([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out] ref MS_D_STATUS vb_stat);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_write_config", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_write_config([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out][MarshalAs(UnmanagedType.LPArray)] MS_CHAN_CONFIG[] vb_conf);
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "rem_write_config", CallingConvention = CallingConvention.Cdecl)]
        private static extern int rem_write_config([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string prefix, [MarshalAs(UnmanagedType.U4)] int first, [MarshalAs(UnmanagedType.U4)] int last, [In][Out] ref MS_CHAN_CONFIG vb_conf);

        /// <summary>
        /// The StringBuilder's capacity sets the size of the native output buffer;
        /// GetChannelSources asks for 32768 characters.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "MSGetSources", CallingConvention = CallingConvention.Cdecl)]
        private static extern int MSGetSources([MarshalAs(UnmanagedType.LPStr)] string host, [In, Out] StringBuilder result);
        /// <summary>
        /// The value goes out as an 8-byte double (R8), unlike the float arrays used by
        /// rem_write_an.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "Set_Channel_Value", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Set_Channel_Value([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string channel, [MarshalAs(UnmanagedType.R8)] double value);
        /// <summary>
        /// CharSet.Unicode is overridden per argument: server and channel go out as ANSI LPStr, and
        /// only desc goes as a UTF-16 LPWStr.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "Set_Channel_String", CallingConvention = CallingConvention.Cdecl)]
        private static extern int Set_Channel_String([MarshalAs(UnmanagedType.LPStr)] string server, [MarshalAs(UnmanagedType.LPStr)] string channel, [MarshalAs(UnmanagedType.LPWStr)] string desc);
        
        /// <summary>
        /// The builder is created with room for a path (260), and GetDir writes into it.
        /// </summary>
        public static string GetChannelDir(string server, string directory)
        {
            StringBuilder ret = new StringBuilder(260);
            // GetDir's int result is not passed on, so the caller sees only the text written into
            // the builder, an empty string if nothing was written.
            GetDir(server, directory, ret);
            return ret.ToString();
        }

        //NATIVE CALLS
        public static int GetChannelValues(string server, string channels, ref byte[] result)
        {
            // The caller's array is replaced by a fresh 32768-byte buffer, and the channel list
            // goes to the native side unfiltered, unlike the overload below.
            result = new byte[32768];
            return MSGetChannelValues(server, channels, result);
        }
        //NOT NATIVE
        public static int GetChannelValues(string server, string channels, ref List<Common.Common.time_et> timestamp, ref List<MS_D_STATUS> status, ref List<float> values)
        {
            // The three lists are appended to and never cleared, so the caller must pass empty
            // lists to get only this call's results.
            byte[] result = new byte[32768];
            int offset = 0;

            // The native reply is walked in step with this filtered list, so the same list must be
            // both sent and parsed; null means the server reported no sources.
            string listOfChannels = GetValidSources(server, channels);
            if (listOfChannels == null)
                return -1;

            channels = listOfChannels;
            // ret becomes the method's return value; the parse below does not inspect it and
            // relies on the leading status byte instead.
            int ret = MSGetChannelValues(server, channels, result);

            // Byte 0 of the reply must be the ASCII character '1'; anything else ends the call
            // with -1 before any list is touched.
            if (!Encoding.UTF8.GetString(result, offset, 1).Equals("1"))
                return -1;

            // GetValidSources ends its output with a comma, so trimming it keeps Split from
            // yielding an empty last token.
            channels = channels.TrimEnd(',');
            string[] dataPoints = channels.Split(',');

            /* check channels */
            if (dataPoints.Length == 0)
                return -1;

            // Reused two-byte window holding the status word of the current channel.
            byte[] byteArray = new byte[2];
            MS_D_STATUS data_status = new MS_D_STATUS();
            Common.Common.time_et time_Et = new Common.Common.time_et();

            float data_value = 0.0f; 



            // Records begin at byte 2: byte 0 is the '1' flag and byte 1 is not read.
            offset = 2;

            // For the list S1,3,4 the walk reads a timestamp at bytes 2-7 and channel 3's status
            // at 8; if that channel is analog its float sits at 12 and channel 4's status at 16,
            // otherwise channel 4's status sits at 12.
            foreach (string dataPoint in dataPoints)
            {
                char[] data = dataPoint.ToCharArray();

                // A token starting with a letter is a source name and consumes six bytes: a 32-bit
                // time at offset and 16-bit milliseconds at offset + 4. A token starting with
                // neither a letter nor a digit advances nothing.
                if (char.IsLetter(data[0]))
                {
                    time_Et = new Common.Common.time_et();
                    time_Et.time = BitConverter.ToInt32(result, offset);
                    time_Et.ms = BitConverter.ToInt16(result, offset + 4);

                    timestamp.Add(time_Et);
                    offset += 6;
                }
                else if (char.IsNumber(data[0]))
                {
                    // Each channel adds one entry to status and one to values, so those two lists
                    // stay index-aligned, while timestamps grow only per source name.
                    data_value = 0.0f;

                    byteArray[0] = result[offset];
                    byteArray[1] = result[offset + 1];

                    // CopyByteToDSTATUS spreads the two bytes into flag fields; error (bit 5) and
                    // an_dig (bit 7) choose the branch below.
                    CopyByteToDSTATUS(byteArray, ref data_status);
                    status.Add(data_status);

                    // Error is tested first, so an errored channel yields NaN and a four-byte step
                    // even with its analog bit set: status bytes 0xA0 0x00 set bits 5 and 7 and
                    // still take this branch.
                    if (data_status.error == 1)
                    {
                        data_value = float.NaN;
                        offset += 4;
                    }
                    else if (data_status.an_dig == 1)
                    {
                        // Analog channels carry their float four bytes after the status word,
                        // making that record eight bytes long.
                        data_value = BitConverter.ToSingle(result, offset + 4);
                        offset += 8;
                    }
                    else
                    {
                        // Digital channels report their status bit as 0.0 or 1.0 in the values
                        // list.
                        data_value = (float)data_status.status;
                        offset += 4;
                    }

                    values.Add(data_value);
                }
            }
            // The native result code is returned, not a count of parsed channels.
            return ret;
        }
        public static int GetChannelSources(string server, ref string result)
        {
            // The capacity bounds how much source text the native side can write.
            StringBuilder sb = new StringBuilder(32768);
            int ret = MSGetSources(server, sb);
            result = sb.ToString();
            return ret;
        }
        public static int GetChannelConfigs(string server, string channels, ref byte[] result)
        {
            result = new byte[32768];
            return MSGetChannelConfigs(server, channels, result);
        }

        private static Dictionary<string,int> getDataSources(string server, string channelList)
        {
            Dictionary<string, int> channel_list = new Dictionary<string, int>();
            //create list of valid channels from server
            string result = "";

            // Only a positive result is parsed; zero or a negative code leaves the dictionary
            // empty, which GetValidSources treats as having no sources.
            if (GetChannelSources(server, ref result) > 0)
            {
                // Everything up to and including the first comma is dropped, then sources are
                // split on ';' and fields on ','. For example 2,a,S1,16;b,S2,8 becomes a,S1,16 and
                // b,S2,8, giving S1 -> 16 and S2 -> 8.
                int idx = result.IndexOf(',');
                /* remove first channel number */
                result = result.Remove(0, idx + 1);

                string[] dataSources = result.Split(';');

                /* check data sources */
                if (dataSources.Length == 0)
                    return null;

                foreach (string dataSource in dataSources)
                {
                    // Field 1 is the source name and field 2 its channel count. A piece whose
                    // first field is empty, such as the one after a trailing ';', is skipped
                    // before field 1 is read; a repeated name keeps its first count, and a
                    // non-numeric count throws FormatException from Convert.ToInt32.
                    string[] ds_data = dataSource.Split(',');

                    /* check data source */
                    if (ds_data.Length == 0)
                        return null;

                    /* save new source */
                    if ((ds_data[0] != "") && (!channel_list.ContainsKey(ds_data[1])))
                        channel_list.Add(ds_data[1], Convert.ToInt32(ds_data[2]));
                }
            }
            // With no sources reported, an empty dictionary comes back rather than null.
            return channel_list;
        }

        public static string GetValidSources(string server, string channels)
        {
            Dictionary<string, int> channel_list = getDataSources(server, channels);
            // An empty source dictionary returns null, which both parsed readers turn into -1.
            if ( (channel_list.Count == 0) || (channel_list == null) )
            {
                return null;
            }

            string return_value = "";
            string last_channel_value = "";
            bool server_has_channel = false;
            // loading_channel_block marks that the current source's name has not yet been written
            // to the output; it is set again whenever a known source token is seen.
            bool loading_channel_block = true;
            int num_channel = 0;

            string[] dataPoints = channels.Split(',');

            /* check channels */
            if (dataPoints.Length == 0)
                return null;

            /* set channel list parameter */
            foreach (string dataPoint in dataPoints)
            {
                int n;
                bool isNumeric = int.TryParse(dataPoint, out n);

                if (!isNumeric)
                {
                    // An unknown name sets server_has_channel to false and num_channel to 0, so
                    // every number after it is dropped until a known source appears; numbers
                    // before any source are dropped the same way.
                    server_has_channel = channel_list.TryGetValue(dataPoint, out num_channel);

                    if (server_has_channel)
                    {
                        last_channel_value = dataPoint;

                        loading_channel_block = true;

                    }
                }
                else
                {
                    // A number is kept only under a known source, when nonzero and no greater than
                    // that source's count. The name is emitted once, before its first kept number,
                    // so a source with no kept numbers leaves no trace. With S1 -> 16,
                    // S1,0,3,20,X,5,S1,4 gives S1,3,S1,4,
                    if ( (server_has_channel) && (n != 0) && (n <= num_channel))
                    {

                        if (loading_channel_block)
                        {
                            return_value += last_channel_value + "," + n.ToString() + ",";
                            loading_channel_block = false;
                        }
                        else
                            return_value += n.ToString() + ",";
                    }
                }
            }

            // Non-null but empty when nothing was kept; otherwise it always ends with a comma.
            return return_value;
        }

        public static int GetChannelConfigs(string server, string channels, ref List<Common.Common.time_et> timestamp, ref  List<MS_CHAN_CONFIG> configs)
        {
            // Same filtering and '1' check as the value reader, so the request and the parse walk
            // the same list.
            string listOfChannels = GetValidSources(server, channels);
            if (listOfChannels == null)
                return -1;

            channels = listOfChannels;

        // After one source's timestamp the buffer holds at most 151 full records: 8 + 151 * 216 =
        // 32624, and a 152nd record would end past byte 32768.
        byte[] result = new byte[32768];
            int ret;
            int offset = 0;

            ret = MSGetChannelConfigs(server, channels, result);

            if (!Encoding.UTF8.GetString(result, offset, 1).Equals("1"))
                return -1;

            channels = channels.TrimEnd(',');
            string[] dataPoints = channels.Split(',');

            /* check channels */
            if (dataPoints.Length == 0)
                return -1;

            byte[] byteArray = new byte[2];
            MS_CHAN_CONFIG config = new MS_CHAN_CONFIG();
            Common.Common.time_et time_Et = new Common.Common.time_et();

            // Records start at byte 2 as in the value reply; timestamps take six bytes and channel
            // records 216.
            offset = 2;

            foreach (string dataPoint in dataPoints)
            {
                char[] data = dataPoint.ToCharArray();

                if (char.IsLetter(data[0]))
                {
                    time_Et= new Common.Common.time_et();
                    time_Et.time = BitConverter.ToInt32(result,offset);
                    time_Et.ms = BitConverter.ToInt16(result,offset + 4);

                    timestamp.Add(time_Et);
                    offset += 6;
                }
                else if (char.IsNumber(data[0]))
                {
                    // Tag and description come from native helpers given the whole buffer and this
                    // record's offset; the decoded UTF-16 text has every NUL character removed,
                    // including any after the terminator.
                    byte[] tag = new byte[(TAG_SIZE + 1) * 2];
                    Get_Channel_Tag(result, offset, tag);
                    config.tag = Encoding.Unicode.GetString(tag, 0, (TAG_SIZE + 1) * 2).Replace("\0", "");

                    byte[] desc = new byte[DESC_SIZE * 2 + 2];
                    Get_Channel_Desc(result, offset, desc);
                    config.desc = Encoding.Unicode.GetString(desc, 0, DESC_SIZE * 2 + 2).Replace("\0", "");

                    // Offsets are relative to the record start: type is the Int32 at +24, and the
                    // flag word follows at +28 and +29.
                    config.type = BitConverter.ToInt32(result, offset + 3 * 8);

                    byteArray[0] = result[offset + 3 * 8 + 4];
                    byteArray[1] = result[offset + 3 * 8 + 5];

                    #region Analog sensor
                    // Type bit 0 clear means analog and set means digital; for example type 4 is
                    // parsed as analog and type 5 as digital.
                    if ((config.type & 1) == 0)
                    {
                        CopyByteToANCHAN(byteArray, ref config);

                        byte[] units = new byte[UNITS_SIZE * 2 + 2];
                        Get_Channel_Units(result, offset, units);
                        config.chan.an.units = Encoding.Unicode.GetString(units, 0, UNITS_SIZE * 2 + 2).Replace("\0", "");

                        // Analog floats sit at 4-byte steps from +36 (scale) and +40 (offset)
                        // through +68 (sig_change).
                        config.chan.an.scale = BitConverter.ToSingle(result, offset + 4 * 9);
                        config.chan.an.offset = BitConverter.ToSingle(result, offset + 4 * 10);

                        config.chan.an.ev_high = BitConverter.ToSingle(result, offset + 4 * 11);
                        config.chan.an.ev_low = BitConverter.ToSingle(result, offset + 4 * 12);

                        config.chan.an.al_high = BitConverter.ToSingle(result, offset + 4 * 13);
                        config.chan.an.hs_high = BitConverter.ToSingle(result, offset + 4 * 14);
                        config.chan.an.al_low = BitConverter.ToSingle(result, offset + 4 * 15);
                        config.chan.an.hs_low = BitConverter.ToSingle(result, offset + 4 * 16);

                        config.chan.an.sig_change = BitConverter.ToSingle(result, offset + 4 * 17);

                        // Messages are 32 UTF-8 bytes at +74 and +106, just past the two priority
                        // bytes at +72 and +73.
                        config.chan.an.al_hi_message = Encoding.UTF8.GetString(result, offset + 18 * 4 + 2, MSG_SIZE).Replace("\0", "");
                        config.chan.an.al_lo_message = Encoding.UTF8.GetString(result, offset + 26 * 4 + 2, MSG_SIZE).Replace("\0", "");


                        // % 256 keeps the low byte of the 16-bit read, which on a little-endian
                        // machine is the single byte at that position: +72 high priority, +73 low
                        // priority, +165 error priority. The error delay is the full 16-bit value
                        // at +166.
                        config.chan.an.al_hi_priority = (ushort)(BitConverter.ToUInt16(result, offset + 4 * 18) % 256);
                        config.chan.an.al_lo_priority = (ushort)(BitConverter.ToUInt16(result, offset + 4 * 18 + 1) % 256);
                        config.chan.an.al_er_priority = (ushort)(BitConverter.ToUInt16(result, offset + 41 * 4 + 1) % 256);
                        config.chan.an.al_er_delay = (ushort)(BitConverter.ToUInt16(result, offset + 41 * 4 + 2));

                        // Scale and warning limits follow at +168, +172, +176 and +180, then the
                        // two 16-bit alarm delays at +184 and +186.
                        config.chan.an.sc_high = BitConverter.ToSingle(result, offset + 4 * 42);

                        config.chan.an.sc_low = BitConverter.ToSingle(result, offset + 4 * 43);

                        config.chan.an.wn_high = BitConverter.ToSingle(result, offset + 4 * 44);

                        config.chan.an.wn_low = BitConverter.ToSingle(result, offset + 4 * 45);

                        config.chan.an.al_hi_delay = (ushort)(BitConverter.ToUInt16(result, offset + 4 * 46));
                        config.chan.an.al_lo_delay = (ushort)(BitConverter.ToUInt16(result, offset + 4 * 46 + 2));
                    }
                    #endregion Analog sensor

                    #region Digital sensor
                    else
                    {
                        // Digital channels use only the first flag byte; the on and off texts
                        // again come from native helpers.
                        CopyByteToDIGCHAN(byteArray, ref config);

                        byte[] onDesc = new byte[DIG_DESC_SIZE * 2 + 2];
                        Get_Channel_On_Desc(result, offset, onDesc);
                        config.chan.dig.on_desc = Encoding.Unicode.GetString(onDesc, 0, DIG_DESC_SIZE * 2 + 2).Replace("\0", "");

                        byte[] offDesc = new byte[DIG_DESC_SIZE * 2 + 2];
                        Get_Channel_Off_Desc(result, offset, offDesc);
                        config.chan.dig.off_desc = Encoding.Unicode.GetString(offDesc, 0, DIG_DESC_SIZE * 2 + 2).Replace("\0", "");
                        
                        // Priority is the byte at +96 and the 32-byte message starts right after
                        // it at +97; error priority, error delay and alarm delay sit at +186, +188
                        // and +190.
                        config.chan.dig.al_priority = (ushort)(BitConverter.ToUInt16(result, offset + 24 * 4) % 256);

                        config.chan.dig.al_message = Encoding.UTF8.GetString(result, offset + 24 * 4 + 1, MSG_SIZE).Replace("\0", "");

                        config.chan.dig.al_er_priority = (ushort)(BitConverter.ToUInt16(result, offset + 46 * 4 + 2) % 256);
                        config.chan.dig.al_er_delay = (ushort)(BitConverter.ToUInt16(result, offset + 46 * 4 + 2 * 2));
                        config.chan.dig.al_delay = (ushort)(BitConverter.ToUInt16(result, offset + 46 * 4 + 2 * 3));
                    }
                    #endregion Digital sensor

                    configs.Add(config);

                    // Every channel record is 216 bytes whatever its type, so the next record or
                    // timestamp starts here.
                    offset += 216;
                }
            }

            return ret;
        }

        public static int SetChannelString(string server, string channels, string desc)
        {
            // The native result is returned unchanged.
            return Set_Channel_String(server, channels, desc);
        }

        public static bool SetChannelValue(string server, string channel, double value)
        {
            // Only a native result of exactly 1 counts as success; 0, negatives and any other code
            // give false.
            return Set_Channel_Value(server, channel, value) == 1;
        }

        /// <summary>
        /// BitArray numbers bits from the least significant bit of byteArray[0] (index 0) to the
        /// most significant of byteArray[1] (index 15); only indexes 0-7 are read here, so the
        /// second byte is ignored.
        /// </summary>
        private static bool CopyByteToDIGCHAN(byte[] byteArray, ref MS_CHAN_CONFIG config)
        {
            // byteArray has length of 2 (2 bytes = 16 bits )

            BitArray bit = new BitArray(new byte[] { byteArray[0], byteArray[1] });

            config.chan.dig.enabled = Convert.ToUInt16(bit[0]);			/* channel enabled */
            config.chan.dig.common = Convert.ToUInt16(bit[1]);			/* alarm/event */
            config.chan.dig.ev_on = Convert.ToUInt16(bit[2]);			/* log events */
            config.chan.dig.al_on = Convert.ToUInt16(bit[3]);			/* log alarms */
            config.chan.dig.ev_stat = Convert.ToUInt16(bit[4]);			/* ignore event status */
            config.chan.dig.al_stat = Convert.ToUInt16(bit[5]);			/* ignore alarm status */
            config.chan.dig.al_er_on = Convert.ToUInt16(bit[6]);			/* enable alarm error */
            config.chan.dig.common_er = Convert.ToUInt16(bit[7]);		/* common error */

            return true;
        }

        /// <summary>
        /// Uses indexes 0-14, so only the top bit of byteArray[1] is ignored; for example 0x01 0x01
        /// sets enabled (bit 0) and sig_on (bit 8).
        /// </summary>
        private static bool CopyByteToANCHAN(byte[] byteArray, ref MS_CHAN_CONFIG config)
        {
            // byteArray has length of 2 (2 bytes = 16 bits )

            BitArray bit = new BitArray(new byte[] { byteArray[0], byteArray[1] });

            config.chan.an.enabled = Convert.ToUInt16(bit[0]);			/* channel enabled */
            config.chan.an.ev_on = Convert.ToUInt16(bit[1]);			/* event logging */
            config.chan.an.al_hi_on = Convert.ToUInt16(bit[2]);			/* alarm hi */
            config.chan.an.hs_hi_on = Convert.ToUInt16(bit[3]);			/* help hi */
            config.chan.an.common_hi = Convert.ToUInt16(bit[4]);		/* common hi alarm/event */
            config.chan.an.al_lo_on = Convert.ToUInt16(bit[5]);			/* alarm lo */
            config.chan.an.hs_lo_on = Convert.ToUInt16(bit[6]);			/* help lo */
            config.chan.an.common_lo = Convert.ToUInt16(bit[7]);		/* common lo alarm/event */
            config.chan.an.sig_on = Convert.ToUInt16(bit[8]);			/* significant change */
            config.chan.an.ref_on = Convert.ToUInt16(bit[9]);			/* reference change */
            config.chan.an.scale_on = Convert.ToUInt16(bit[10]);		/* scale or offset change */
            config.chan.an.wn_hi_on = Convert.ToUInt16(bit[11]);		/* high warning */
            config.chan.an.wn_lo_on = Convert.ToUInt16(bit[12]);		/* low warning */
            config.chan.an.al_er_on = Convert.ToUInt16(bit[13]);		/* error alarm active */
            config.chan.an.common_er = Convert.ToUInt16(bit[14]);		/* common error */

            return true;
        }

        /// <summary>
        /// Reads indexes 0-7, 9 and 10, leaving index 8 and indexes 11-15 uncopied; it always
        /// returns true and GetChannelValues ignores the result.
        /// </summary>
        private static bool CopyByteToDSTATUS(byte[] byteArray, ref MS_D_STATUS status)
        {
            BitArray bit = new BitArray(new byte[] { byteArray[0], byteArray[1] });

            status.status = Convert.ToUInt16(bit[0]);
            status.alarm = Convert.ToUInt16(bit[1]);
            status.al_tog = Convert.ToUInt16(bit[2]);
            status.eventStatus = Convert.ToUInt16(bit[3]);
            status.ev_tog = Convert.ToUInt16(bit[4]);
            status.error = Convert.ToUInt16(bit[5]);
            status.unack = Convert.ToUInt16(bit[6]);
            status.an_dig = Convert.ToUInt16(bit[7]);
            // Index 8 is skipped, so wn_tog comes from bit 1 of the second byte and wn_arm from
            // bit 2.
            status.wn_tog = Convert.ToUInt16(bit[9]);
            status.wn_arm = Convert.ToUInt16(bit[10]);

            return true;
        }

        #region Rem Read Overloads
        /// <summary>
        /// Read wrappers expose the private native overloads: single-value forms pass one variable
        /// by reference, array forms pass the array's elements for the first..last range.
        /// </summary>
        public static int RemReadAn(string server, string prefix, int first, int last, ref float values)
        {
            return rem_read_an(server, prefix, first, last, ref values);
        }
        /// <summary>
        /// The call does not need ref on the array: the wrapper never reassigns it, and the
        /// elements are filled in place through [In][Out] marshalling.
        /// </summary>
        public static int RemReadAn(string server, string prefix, int first, int last, ref float[] values)
        {
            return rem_read_an(server, prefix, first, last, values);
        }

        public static int RemReadStat(string server, string prefix, int first, int last, ref MS_D_STATUS status)
        {
            return rem_read_stat(server, prefix, first, last, ref status);
        }
        public static int RemReadStat(string server, string prefix, int first, int last, ref MS_D_STATUS[] status)
        {
            return rem_read_stat(server, prefix, first, last, status);
        }

        public static int RemReadConfig(string server, string prefix, int first, int last, ref MS_CHAN_CONFIG conf)
        {
            return rem_read_config(server, prefix, first, last, ref conf);
        }
        public static int RemReadConfig(string server, string prefix, int first, int last, ref MS_CHAN_CONFIG[] conf)
        {
            return rem_read_config(server, prefix, first, last, conf);
        }
        #endregion Rem Read Overloads

        #region Rem Write Overloads
        /// <summary>
        /// Write wrappers mirror the read ones, and each returns the native code unchanged.
        /// </summary>
        public static int RemWriteAn(string server, string prefix, int first, int last, ref float values)
        {
            return rem_write_an(server, prefix, first, last, ref values);
        }
        /// <summary>
        /// The array travels in and out through [In][Out], so any change the native side makes is
        /// copied back to the caller's elements.
        /// </summary>
        public static int RemWriteAn(string server, string prefix, int first, int last, ref float[] values)
        {
            return rem_write_an(server, prefix, first, last, values);
        }

        public static int RemWriteDig(string server, string prefix, int first, int last, ref MS_D_STATUS status)
        {
            return rem_write_dig(server, prefix, first, last, ref status);
        }
        public static int RemWriteDig(string server, string prefix, int first, int last, ref MS_D_STATUS[] status)
        {
            return rem_write_dig(server, prefix, first, last, status);
        }

        public static int RemWriteConfig(string server, string prefix, int first, int last, ref MS_CHAN_CONFIG conf)
        {
            return rem_write_config(server, prefix, first, last, ref conf);
        }
        public static int RemWriteConfig(string server, string prefix, int first, int last, ref MS_CHAN_CONFIG[] conf)
        {
            return rem_write_config(server, prefix, first, last, conf);
        }
        #endregion Rem Write Overloads
    }
}
