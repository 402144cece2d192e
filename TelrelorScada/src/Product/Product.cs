using System;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.Product
{
    /// <summary>
    /// Static wrappers over the native library for product details and the data-service check.
    /// </summary>
    public class Product
    {
        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr Orc_Get_Product_Name();

        /// <summary>
        /// Get the product name.
        /// </summary>
        /// <returns>Product name.</returns>
        public static string GetProductName()
        {
            // PtrToStringAnsi returns null when the native call returns a zero pointer.
            return Marshal.PtrToStringAnsi(Orc_Get_Product_Name());
        }

        [DllImport("ms_scada_native.dll", CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern int Is_Service_Installed([MarshalAs(UnmanagedType.LPStr)] string host);

        /// <summary>
        /// Check that the system has a valid source.
        /// </summary>
        /// <param name="source">System source.</param>
        /// <returns>true if the source is valid, otherwise - false.</returns>
        public static bool IsDataSourceValid(string source)
        {
            // Any positive native result counts as installed; zero and negative results both give
            // false.
            return Is_Service_Installed(source) > 0;
        }

    }
}
