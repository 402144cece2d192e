/*
 * Wraps two native SCADA calls exported by ms_scada_native.dll: disabling a named logger on a
 * server, and fetching logger names together with their collections. The collection query turns
 * the managed ref arguments into native buffers sized from the caller's size arguments and calls
 * the native function once. It then copies the results back into the ref strings and the offset
 * array. A null name, collection or offset argument is passed to the native side as a null buffer.
 * Offset memory is allocated before the call and freed afterwards, including when one of the two
 * caught load errors is thrown.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Telrelor.Scada.Common;

namespace Telrelor.Scada.LoggerRequests
{
    public class LoggerRequests
    {


        #region NativeDLL calls

        /// <summary>
        /// Names come back as wide text in a StringBuilder, collections as raw bytes and offsets
        /// through an unmanaged pointer, so the wrapper decodes each one itself. The server name
        /// goes out as an ANSI string even though the import's CharSet is Unicode.
        /// </summary>
        [DllImport("ms_scada_native.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern int Get_Logger_Names_And_Collections([MarshalAs(UnmanagedType.LPStr)] string server,
                                                                    [MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder lpszNameBuffer,
                                                                    [In, Out] ref uint lpdwNamesSize,
                                                                    [In, Out] byte[] lpszCollectionBuffer,
                                                                    [In, Out] ref uint lpdwCollectionsSize,
                                                                    [In, Out] IntPtr lpdwCollectionsOffsets,
                                                                    [MarshalAs(UnmanagedType.LPWStr), In, Out] StringBuilder lpszError,
                                                                    [In] uint dwErrorMessageSize);

       

        /// <summary>
        /// No CallingConvention is given here, so the platform default applies, unlike the Cdecl
        /// imports in this code; both names are sent as ANSI strings.
        /// </summary>
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi)]
        private static extern int Disable_Logger([In] string server_name, [In] string logger_name);


        #endregion

        #region Wrapper Methods
        /// <summary>
        /// Hands the native return code back unchanged; no exception handling, so a missing DLL
        /// surfaces to the caller.
        /// </summary>
        public static int DisableLogger(string server, string loggerName)
        {
            return Disable_Logger(server, loggerName);
        }

        /// <summary>
        /// Returns the native result, or 0 when the DLL or entry point fails to load; the native
        /// side may update nameBufferSize and collectionBufferSize through ref, and errorMessage is
        /// always overwritten.
        /// </summary>
        public static int GetLoggerNamesAndCollections(
            string server,
            ref string nameBuffer,
          ref uint nameBufferSize,
             ref string collectionBuffer,
            ref uint collectionBufferSize,
              ref uint[] collectionsOffsets,
            ref string errorMessage,
            uint errorMessageSize)
        {

            int returnValue = 0;
            StringBuilder nameStringBuilder;
            StringBuilder errorStringBuilder;
            IntPtr pCollectionsOffset;
            byte[] collectionByteArray;

            if (nameBuffer == null)
            {
                nameStringBuilder = null;
            }
            else
            {
                // One extra slot leaves room for the terminating null, e.g. nameBufferSize 100
                // gives capacity 101.
                nameStringBuilder = new StringBuilder(Convert.ToInt32(nameBufferSize) + 1);
            }

            errorStringBuilder = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);

            if (collectionBuffer == null)
            {
                collectionByteArray = null;
            }
            else
            {
                // Two bytes per UTF-16 character, matching the Encoding.Unicode decode below: 50
                // characters become 100 bytes.
                collectionByteArray = new Byte[(int)collectionBufferSize * 2];
            }

            if (collectionsOffsets == null)
            {
                pCollectionsOffset = IntPtr.Zero;
            }
            else
            {
                // Size is 4 × Length × 8 bytes, e.g. 128 bytes for 4 offsets; the reads below use
                // only the first 4 × Length bytes.
                pCollectionsOffset = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(uint)) * collectionsOffsets.Length * Marshal.SizeOf(typeof(Int64)));
            }
            try
            {

                returnValue = Get_Logger_Names_And_Collections(
                    server,
                    nameStringBuilder,
                    ref nameBufferSize,
                    collectionByteArray,
                    ref collectionBufferSize,
                    pCollectionsOffset,
                    errorStringBuilder,
                    errorMessageSize);

                if (collectionsOffsets != null)
                {
                    // returnValue is used as the number of offsets written, as many as the array
                    // holds.
                    for (int i = 0; i < returnValue && i < collectionsOffsets.Length; i++)
                    {
                        // Offsets are packed 4-byte uints, so entry 3 is read at base + 12.
                        IntPtr bufPtr = new IntPtr(pCollectionsOffset.ToInt64() + (i * Marshal.SizeOf(typeof(uint))));
                        collectionsOffsets[i] = (UInt32)Marshal.PtrToStructure(bufPtr, typeof(uint));
                    }
                }
            }
            catch (TypeLoadException exp)
            {
                // returnValue stays 0 and the cause is handed on in the error message.
                errorStringBuilder.Append(exp.Message);
            }
            catch (BadImageFormatException exp)
            {
                errorStringBuilder.Append(exp.Message);
            }

            // Placed after the catch blocks so the block is also freed when a load error was
            // caught.
            if (pCollectionsOffset != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(pCollectionsOffset);
            }

            errorMessage = errorStringBuilder.ToString();

            if (nameBuffer != null)
            {
                nameBuffer = nameStringBuilder.ToString();
            }

            if (collectionBuffer != null)
            {
                // Decodes the whole byte array, not only the size returned, so unused zeroed bytes
                // come through as null characters at the end of the string.
                collectionBuffer = Encoding.Unicode.GetString(collectionByteArray, 0, collectionByteArray.Length);
            }
            


            return returnValue;
        }

        #endregion
    }
}
