/*
 * Lets managed code read and write customer settings in native code, each for a named server: a
 * company name, a logo directory path and two chat colours held as integers. Each public static
 * helper passes its server string and value to one extern declaration and returns the native
 * boolean result unchanged. The two string getters give native code a fixed-size StringBuilder to
 * fill, then copy its text into the caller's ref string. The colour getters pass the caller's int
 * by reference, so native code writes the value in place. The class keeps no state between calls.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.CustomerRequests
{
    /// <summary>
    /// Has no fields and only static members, so callers use the class name without creating an
    /// instance.
    /// </summary>
    public class CustomerRequests
  {
    // Native functions

    // Customer Company name

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Customer_Get_CompanyName" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Customer_Get_CompanyName ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServer, [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszCustomerCompanyName, [ In, Out ] ref uint lpdwResultSize );

    /// <summary>
    /// MarshalAs LPStr overrides the Unicode CharSet, so the server and the company name both reach
    /// native code as null-terminated ANSI strings; characters the ANSI code page cannot represent
    /// are substituted during that conversion.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Customer_Set_CompanyName" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Customer_Set_CompanyName ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServer, [ MarshalAs ( UnmanagedType.LPStr ) ] String pszCustomerCompanyName );

    // Customer Company logo load directory

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Customer_Get_CompanyLogoDirectory" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Customer_Get_CompanyLogoDirectory ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServer, [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszCustomerCompanylogoDir, [ In, Out ] ref uint lpdwResultSize );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Customer_Set_CompanyLogoDirectory" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Customer_Set_CompanyLogoDirectory ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServer, [ MarshalAs ( UnmanagedType.LPStr ) ] String pszCustomerCompanylogoDir );

    // Customer ChatPrivateColour

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Customer_Get_CompanyPrivateChatColour ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServer, [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pPrivateChatColour );

    /// <summary>
    /// The colour imports give no EntryPoint, so the runtime looks for an export whose name matches
    /// the C# method name; renaming one of these methods changes the export it binds to.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Customer_Set_CompanyPrivateChatColour ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServer, [ In ] int PrivateChatColour );

    // CustomerChatPublicColour

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Customer_Get_CompanyPublicChatColour ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServer, [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pPublicChatColour );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Customer_Set_CompanyPublicChatColour ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServer, [ In ] int pPublicChatColour );


    // Helper functions

    // Customer Company Name

    static public bool CustomerGetCompanyName ( String server, ref string customerCompanyName )
    {
      // Sent to native code as an in/out size; whatever native code writes back here is not read
      // afterwards, so the result comes only from the buffer text.
      UInt32 sbMaxSize = 257;
      // Capacity is sbMaxSize plus one, so the 257 reported to native code gives a 258-character
      // buffer.
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( sbMaxSize ) + 1 );
      bool bResult = Customer_Get_CompanyName ( server, sb, ref sbMaxSize );
      // The ref string is assigned even when the native call returns false, so callers should
      // check the returned bool before relying on the name.
      customerCompanyName = sb.ToString ( );
      return ( bResult );
    }

    // Customer Set Company Name

    static public bool CustomerSetCompanyName ( String server, String customerCompanyName )
    {
      return ( Customer_Set_CompanyName ( server, customerCompanyName ) );
    }

    // Customer Company logo load directory

    static public bool CustomerGetCompanyLogoDirectory ( String server, ref string customerCompanylogoDir )
    {
      // Same buffer pattern as the name getter, with 260 reported to native code and a
      // 261-character StringBuilder.
      UInt32 sbMaxSize = 260;
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( sbMaxSize ) + 1 );
      bool bResult = Customer_Get_CompanyLogoDirectory ( server, sb, ref sbMaxSize );
      customerCompanylogoDir = sb.ToString ( );
      return ( bResult );
    }

    // Customer Set Company logo load directory

    static public bool CustomerSetCompanyLogoDirectory ( String server, String customerCompanyName )
    {
      // Whatever its parameter name, the second argument is sent as the logo directory string.
      return ( Customer_Set_CompanyLogoDirectory ( server, customerCompanyName ) );
    }

    // Customer Chat Private Colour

    static public bool CustomerGetCompanyPrivateChatColour ( String server, ref int privateChatColour )
    {
      // The int is passed by reference, so a value written by native code lands directly in the
      // caller's privateChatColour, and the same pattern serves the public colour getter.
      return ( Customer_Get_CompanyPrivateChatColour ( server, ref privateChatColour ) );
    }

    // Customer Set Private Colour

    static public bool CustomerSetCompanyPrivateChatColour ( String server, int privateChatColour )
    {
      return ( Customer_Set_CompanyPrivateChatColour ( server, privateChatColour ) );
    }

    // Customer Company Chat Public Colour

    static public bool CustomerGetCompanyPublicChatColour ( String server, ref int publicChatColour )
    {
      return ( Customer_Get_CompanyPublicChatColour ( server, ref publicChatColour ) );
    }

    // Customer Set Public Colour

    static public bool CustomerSetCompanyPublicChatColour ( String server, int publicChatColour )
    {
      return ( Customer_Set_CompanyPublicChatColour ( server, publicChatColour ) );
    }
  }
}
