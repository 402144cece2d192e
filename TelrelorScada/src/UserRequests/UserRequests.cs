/*
 * Wraps four exported functions of a native library and exposes each as a public static method
 * that passes the user name through unchanged and returns the native result as is. Each call
 * converts the name to a null-terminated ANSI string and uses the cdecl convention, so the native
 * export must match both.
 */
using System;
using System.Runtime.InteropServices;

namespace Telrelor.Scada.UserRequests
{
    /// <summary>
    /// Per-user flags held by the native library: whether a user is a host or a customer user, and
    /// whether the user may chat. Every call names the user by its account name.
    /// </summary>
    public class UserRequests
  {
    // Native functions

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "User_Is_Host_User" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool User_Is_Host_User ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszUserName );

    /// <summary>
    /// Marshals like the host query: the 4-byte native Boolean becomes true for any nonzero value.
    /// A name with characters outside the system ANSI code page may not convert exactly.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "User_Is_Customer_User" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool User_Is_Customer_User ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszUserName );

    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "User_Get_Chat_Allowed" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool User_Get_Chat_Allowed ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszUserName );

    /// <summary>
    /// Of the four imports, this is the only one whose name says it changes state. Its bool is
    /// whatever the native side reports.
    /// </summary>
    [ DllImport ( "ms_scada_native.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl, EntryPoint = "User_Set_As_Host_User" ) ]
    [ return: MarshalAs ( UnmanagedType.Bool ) ]
    static extern bool User_Set_As_Host_User ( [ MarshalAs ( UnmanagedType.LPStr ) ] String pszUserName );


    // Helper functions

    static public bool UserIsHostUser ( String userName )
    {
      // No check for a null or empty name is done here; either goes to the native function as
      // given.
      return ( User_Is_Host_User ( userName ) );
    }

    static public bool UserIsCustomerUser ( String userName )
    {
      return ( User_Is_Customer_User ( userName ) );
    }

    static public bool UserGetChatAllowed ( String userName )
    {
      return ( User_Get_Chat_Allowed ( userName ) );
    }

    static public bool UserSetAsHostUser ( String userName )
    {
      // Callers get the native result unchanged; nothing here checks it or retries.
      return ( User_Set_As_Host_User ( userName ) );
    }
  }
}
