/*
 * Wraps three native text-substitution routines that take a server and a source string and write
 * their result into a caller-sized buffer. Each wrapper allocates a StringBuilder of capacity size
 * and passes the same size to the native side. It then returns the filled text through the ref
 * destination argument.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.SubstituteText {
	public class Substitute {

		/// <summary>
		/// CharSet.Ansi marshals the strings as single-byte ANSI text, not UTF-16.
		/// </summary>
		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern void Substitute_Text([In]string server, [Out]StringBuilder destination, [In]string source, [In, MarshalAs(UnmanagedType.I4)]Int32 size);

        [DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        static extern void Substitute_Delimited_Text([In]string server, [Out]StringBuilder destination, [In]string source, [In, MarshalAs(UnmanagedType.I4)]Int32 size);

		[DllImport("torbetro_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
		static extern void Substitute_Text_Path([In]string server, [Out]StringBuilder destination, [In]string source, [In, MarshalAs(UnmanagedType.I4)]Int32 size);


		// substitute text
		public static void SubstituteText(string server, ref string destination, string source, Int32 size)
		{
			// The size is both the buffer capacity and the limit given to the native call; a
			// negative size makes this constructor throw ArgumentOutOfRangeException.
			StringBuilder d = new StringBuilder(size);

			Substitute_Text(server, d, source, size);

			// The marshaller copies back only the text up to the first null terminator, so
			// destination can be shorter than size.
			destination = d.ToString();
		}

        // substitute delimited text
        public static void SubstituteDelimitedText(string server, ref string destination, string source, Int32 size)
        {
            StringBuilder d = new StringBuilder(size);

            Substitute_Delimited_Text(server, d, source, size);

            destination = d.ToString();
        }

		// subtitute text path
		public static void SubstituteTextPath(string server, ref string destination, string source, Int32 size)
		{
			StringBuilder d = new StringBuilder(size);

			Substitute_Text_Path(server, d, source, size);

			destination = d.ToString();
		}

	}
}
