/*
 * Lets managed code read and write host-wide settings held in native code: a channel control
 * password timeout, email server address and connection settings, the hosting company name, a
 * server URL, a WebHMI directory, a Bcc email list, user and key expiry values with colours, a
 * logo directory and chat colours. None of these calls takes a server argument. Each public static
 * helper calls one extern declaration and returns its boolean result. String getters give native
 * code a fixed-size StringBuilder and copy the text out afterwards, and numeric getters pass
 * caller variables by reference. A few helpers narrow or reinterpret integers before the native
 * call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.HostRequests
{
  /// <summary>
  /// Has no fields and only static members, so callers need no instance.
  /// </summary>
  public class HostRequests
  {
    // Native functions

    // Get Channel Control Password Timeout
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Get_ChannelControlPasswordTimeout" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_ChannelControlPasswordTimeout ( [ In, Out, MarshalAs ( UnmanagedType.U4 ) ] ref Int32 channelControlPasswordTimeout );

    // Set Channel Control Password Timeout
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Set_ChannelControlPasswordTimeout" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_ChannelControlPasswordTimeout ( [ In, MarshalAs ( UnmanagedType.U4 ) ] Int32 channelControlPasswordTimeout );

    // Email Server Address

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Get_EmailServerAddress" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_EmailServerAddress ( [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszServerAddress, [ In, Out ] ref uint lpdwResultSize );

    /// <summary>
    /// As with every string import in this class, LPStr overrides CharSet.Unicode, so the address
    /// is passed as a null-terminated ANSI string.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Set_EmailServerAddress" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_EmailServerAddress ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServerAddress );

    // Email Server Settings

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Get_EmailServerSettings" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_EmailServerSettings ( [ In, Out ] ref byte lpEncryption, [ In, Out ] ref ushort lpPort, [ In, Out ] ref bool pbAuthenticate, [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszUserName, [ In, Out ] ref uint lpdwUserNameSize, [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszPassword, [ In, Out ] ref uint lpdwPasswordSize );

    /// <summary>
    /// Argument order and widths must match the export: encryption as one byte, port as an unsigned
    /// 16-bit value, and bAuthenticate as a bool using the default four-byte Win32 BOOL layout,
    /// followed by the user name and password as ANSI strings.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Set_EmailServerSettings" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_EmailServerSettings ( [ In ] byte lpEncryption, [ In ] ushort Port, [ In ] bool bAuthenticate, [ MarshalAs ( UnmanagedType.LPStr ) ] String pszUserName, [ MarshalAs ( UnmanagedType.LPStr ) ] String pszPassword );

    // Hosting Company Name

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Get_CompanyName" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_CompanyName ( [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszHostingCompanyName, [ In, Out ] ref uint lpdwResultSize );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Set_CompanyName" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_CompanyName ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszHostingCompanyName );

    // Server URL (for WebHMI)

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Get_ServerURL" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_ServerURL ( [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszServerURL, [ In, Out ] ref uint lpdwResultSize );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Set_ServerURL" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_ServerURL ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszServerURL );

    // WebHMI Directory

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Get_WebHMIDir" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_WebHMIDir ( [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszDirectory, [ In, Out ] ref uint lpdwResultSize );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Set_WebHMIDir" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_WebHMIDir ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszDirectory );

    // Bcc emails

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Get_BccEmails" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_BccEmails ( [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszBccEmails, [ In, Out ] ref uint lpdwResultSize );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Set_BccEmails" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_BccEmails ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszBccEmails );

    // User expiry details

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_UserExpiryDetails ( [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pWarning, [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pExpiry, [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pWarningColour, [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pExpiryColour );

    /// <summary>
    /// All four values share the Int32 type, so a caller that swaps warning, expiry, warning colour
    /// and expiry colour gets no compile error, and the values are stored exchanged.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_UserExpiryDetails ( [ In ] Int32 pWarning, [ In ] Int32 pExpiry, [ In ] Int32 pWarningColour, [ In ] Int32 pExpiryColour );

    // Key expiry details

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_KeyExpiryDetails ( [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pWarning, [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pExpiry, [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pWarningColour, [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pExpiryColour );

    /// <summary>
    /// Same order and types as the user expiry setter, sent to the key expiry export.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_KeyExpiryDetails ( [ In ] Int32 pWarning, [ In ] Int32 pExpiry, [ In ] Int32 pWarningColour, [ In ] Int32 pExpiryColour );

    // Hosting Company logo load directory.

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Get_CompanyLogoDirectory" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_CompanyLogoDirectory ( [ In, Out, MarshalAs ( UnmanagedType.LPStr ) ] StringBuilder pszHostingCompanylogoDir, [ In, Out ] ref uint lpdwResultSize );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl, EntryPoint = "Host_Set_CompanyLogoDirectory" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_CompanyLogoDirectory ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszHostingCompanylogoDir );

    // ChatPrivateColour.

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_CompanyPrivateChatColour ( [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pPrivateChatColour );

    /// <summary>
    /// The colour imports give no EntryPoint, so each binds to an export named exactly like the C#
    /// method.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_CompanyPrivateChatColour ( [ In ] int PrivateChatColour );

    // ChatPublicColour.

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Get_CompanyPublicChatColour ( [ In, MarshalAs ( UnmanagedType.I4 ) ] ref int pPublicChatColour );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool Host_Set_CompanyPublicChatColour ( [ In ] int PublicChatColour );


    // Helper functions

    // Host Email Server Settings

    static public bool HostGetEmailServerSettings ( ref int encryption, ref int port, ref bool bAuthenticate, ref string username, ref string password )
    {
      // Both StringBuilders get capacity 1025, one more than the 1024 reported to native code for
      // each buffer.
      int stringMaxSize = 1024;
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( stringMaxSize ) + 1 );
      StringBuilder sbPass = new StringBuilder ( Convert.ToInt32 ( stringMaxSize ) + 1 );
      // The user name and password buffers each have their own in/out size; values native code
      // writes back into them are not read afterwards.
      UInt32 sbMaxSize = 1024;
      UInt32 sbPassSize = 1024;
      // The port starts at zero, so the caller's incoming port is never sent; port ends up holding
      // only what native code writes.
      UInt16 Cport = 0;
      // Unlike port, the caller's encryption value is sent in, truncated to its low byte; in an
      // unchecked context 300 goes in as 44. Native code may then overwrite it.
      byte tEncrypt = ( byte ) encryption;
      // bAuthenticate is passed by reference directly, so native code writes straight into the
      // caller's variable.
      bool bResult = Host_Get_EmailServerSettings ( ref tEncrypt, ref Cport, ref bAuthenticate, sb, ref sbMaxSize, sbPass, ref sbPassSize );
      // Widening back to int cannot lose data: port ends in 0..65535 and encryption in 0..255.
      port = Cport;
      encryption = tEncrypt;
      // The strings and numbers are copied to the caller whether or not the call succeeded, so
      // callers should check the returned bool before using them.
      username = sb.ToString ( );
      password = sbPass.ToString ( );
      return ( bResult );
    }

    // Host Set Email Server Settings

    static public bool HostSetEmailServerSettings ( int encryption, int port, bool bAuthenticate, String username, String password )
    {
      // The narrowing keeps only the low bits in an unchecked context: encryption 300 becomes 44
      // and port 70000 becomes 4464. Callers must keep encryption in 0..255 and port in 0..65535
      // for the values to arrive unchanged.
      byte nEncryption = ( byte ) encryption;
      UInt16 nPort = ( UInt16 ) port;
      return ( Host_Set_EmailServerSettings ( nEncryption, nPort, bAuthenticate, username, password ) );
    }

    // Host Email Server Address

    static public bool HostGetEmailServerAddress ( ref string emailServerAddress )
    {
      // 1024 is reported to native code and the buffer holds 1025 characters; the size written
      // back is not read.
      UInt32 sbMaxSize = 1024;
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( sbMaxSize ) + 1 );
      bool bResult = Host_Get_EmailServerAddress ( sb, ref sbMaxSize );
      // Assigned even when the native call fails.
      emailServerAddress = sb.ToString ( );
      return ( bResult );
    }

    // Host Set Email Server Address

    static public bool HostSetEmailServerAddress ( String emailServerAddress )
    {
      return ( Host_Set_EmailServerAddress ( emailServerAddress ) );
    }

    // Host Company Name

    static public bool HostGetCompanyName ( ref string hostingCompanyName )
    {
      // The company name uses a smaller buffer than the address and URL getters: 257 reported, 258
      // capacity.
      UInt32 sbMaxSize = 257;
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( sbMaxSize ) + 1 );
      bool bResult = Host_Get_CompanyName ( sb, ref sbMaxSize );
      // Assigned even when the native call fails.
      hostingCompanyName = sb.ToString ( );
      return ( bResult );
    }

    // Host Set Company Name

    static public bool HostSetCompanyName ( String hostingCompanyName )
    {
      return ( Host_Set_CompanyName ( hostingCompanyName ) );
    }


    // Host Server URL

    static public bool HostGetServerURL ( ref string serverURL )
    {
      // Same 1024 reported and 1025 capacity as the email server address.
      UInt32 sbMaxSize = 1024;
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( sbMaxSize ) + 1 );
      bool bResult = Host_Get_ServerURL ( sb, ref sbMaxSize );
      serverURL = sb.ToString ( );
      return ( bResult );
    }

    // Host Set Server URL

    static public bool HostSetServerURL ( String serverURL )
    {
      return ( Host_Set_ServerURL ( serverURL ) );
    }

    // Host WebHMI Directory

    static public bool HostGetWebHMIDir ( ref string directoryWebHMI )
    {
      // 260 is reported to native code with a 261-character buffer, the same size as the logo
      // directory getter.
      UInt32 sbMaxSize = 260;
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( sbMaxSize ) + 1 );
      bool bResult = Host_Get_WebHMIDir ( sb, ref sbMaxSize );
      directoryWebHMI = sb.ToString ( );
      return ( bResult );
    }

    // Host Set WebHMI Directory

    static public bool HostSetWebHMIDir ( String directoryWebHMI )
    {
      return ( Host_Set_WebHMIDir ( directoryWebHMI ) );
    }
    // Host Bcc emails

    static public bool HostGetBccEmails ( ref string bccEmails )
    {
      // The whole Bcc list must fit in one 1024-size buffer.
      UInt32 sbMaxSize = 1024;
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( sbMaxSize ) + 1 );
      bool bResult = Host_Get_BccEmails ( sb, ref sbMaxSize );
      // Assigned even when the native call fails.
      bccEmails = sb.ToString ( );
      return ( bResult );
    }

    // Host Set Bcc emails

    static public bool HostSetBccEmails ( String bccEmails )
    {
      return ( Host_Set_BccEmails ( bccEmails ) );
    }

    // Host User expiry details

    static public bool HostGetUserExpiryDetails ( ref int warning, ref int expiry, ref int warningColour, ref int expiryColour )
    {
      // All four values are passed by reference in the order warning, expiry, warning colour,
      // expiry colour, so native code writes each one directly into the matching caller variable.
      return ( Host_Get_UserExpiryDetails ( ref warning, ref expiry, ref warningColour, ref expiryColour ) );
    }

    // Host Set User expiry details

    static public bool HostSetUserExpiryDetails ( int warning, int expiry, Int32 warningColour, Int32 expiryColour )
    {
      // Values go to native code unchanged, in the same order as the getter returns them.
      return ( Host_Set_UserExpiryDetails ( warning, expiry, warningColour, expiryColour ) );
    }

    // Host Key expiry details

    static public bool HostGetKeyExpiryDetails ( ref int warning, ref int expiry, ref int warningColour, ref int expiryColour )
    {
      // Same by-reference pattern and order as the user expiry getter, read from the key expiry
      // export.
      return ( Host_Get_KeyExpiryDetails ( ref warning, ref expiry, ref warningColour, ref expiryColour ) );
    }

    // Host Set Key expiry details

    static public bool HostSetKeyExpiryDetails ( int warning, int expiry, Int32 warningColour, Int32 expiryColour )
    {
      return ( Host_Set_KeyExpiryDetails ( warning, expiry, warningColour, expiryColour ) );
    }

    // Host Company logo load directory

    static public bool HostGetCompanyLogoDirectory ( ref string hostingCompanylogoDir )
    {
      // 260 reported with a 261-character buffer, the same as the WebHMI directory.
      UInt32 sbMaxSize = 260;
      StringBuilder sb = new StringBuilder ( Convert.ToInt32 ( sbMaxSize ) + 1 );
      bool bResult = Host_Get_CompanyLogoDirectory ( sb, ref sbMaxSize );
      // Assigned even when the native call fails.
      hostingCompanylogoDir = sb.ToString ( );
      return ( bResult );
    }

    // Host Set Company logo load directory

    static public bool HostSetCompanyLogoDirectory ( String hostingCompanylogoDir )
    {
      return ( Host_Set_CompanyLogoDirectory ( hostingCompanylogoDir ) );
    }

    // Host Company ChatPrivateColour

    static public bool HostGetCompanyPrivateChatColour ( ref int privateChatColour )
    {
      // The colour int is passed by reference, so native code writes it into the caller's
      // variable.
      return ( Host_Get_CompanyPrivateChatColour ( ref privateChatColour ) );
    }

    // Host Set Company ChatPrivateColour

    static public bool HostSetCompanyPrivateChatColour ( int privateChatColour )
    {
      // The colour is passed by value, so nothing is written back to the caller.
      return ( Host_Set_CompanyPrivateChatColour ( privateChatColour ) );
    }

    // Host Company ChatPublicColour

    static public bool HostGetCompanyPublicChatColour ( ref int publicChatColour )
    {
      return ( Host_Get_CompanyPublicChatColour ( ref publicChatColour ) );
    }

    // Host Set Company ChatPublicColour

    static public bool HostSetCompanyPublicChatColour ( int publicChatColour )
    {
      return ( Host_Set_CompanyPublicChatColour ( publicChatColour ) );
    } 

    // Get Channel Control Password Timeout
    static public bool HostGetChannelControlPasswordTimeout (ref int channelControlPasswordTimeout)
    {
        // The timeout crosses as an unsigned 32-bit value with its bits unchanged, so a native
        // value above int.MaxValue reads back as negative; 4294967295, for example, arrives as -1.
        return (Host_Get_ChannelControlPasswordTimeout (ref channelControlPasswordTimeout));
    }

    // Set Channel Control Password Timeout
    static public bool HostSetChannelControlPasswordTimeout (int channelControlPasswordTimeout)
    {
        // The bits pass unchanged as unsigned, so a negative timeout such as -1 reaches native
        // code as 4294967295.
        return (Host_Set_ChannelControlPasswordTimeout (channelControlPasswordTimeout));
    }
}
}
