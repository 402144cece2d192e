/*
 * Wraps a native library that keeps a chat archive addressed by server, directory, database and an
 * integer chat type. Through it, callers store entries with attachments, read entries into a text
 * buffer with per-entry offsets, pull fields out of a single entry string, resolve attachment file
 * names, and get or set a user's last-read time. Each public method sizes managed or unmanaged
 * buffers from the caller's size arguments, makes one native call, and copies the results back
 * through ref parameters. The class has no fields, so calls share no state and need no set order.
 * Error text comes back through an errorMessage ref filled from a StringBuilder.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Telrelor.Scada.ChatArchive
{
  /// <summary>
  /// ChatArchive
  /// </summary>
  public class ChatArchive
  {
    /// <summary>
    /// The method name is the entry point looked up in the native library, so renaming it breaks
    /// the binding unless EntryPoint is set. Server, directory and database go as ANSI strings
    /// (LPStr) while the attachment name goes as UTF-16 (LPWStr), because the explicit MarshalAs
    /// attributes override CharSet.Unicode. pathLength is passed by reference for the native side
    /// to write.
    /// </summary>
    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool Get_Store_Chat_Archive_Entry_Attchament_FileNameLength([MarshalAs(UnmanagedType.LPStr)] string server,
                                                                              [MarshalAs(UnmanagedType.LPStr)] string directory,
                                                                              [MarshalAs(UnmanagedType.LPStr)] string database,
                                                                              [In] int chatType,
                                                                              [In] int attachmentNo,
                                                                              [MarshalAs(UnmanagedType.LPWStr)] string attachmentName,
                                                                              [In, Out] ref UInt32 pathLength);


    /// <summary>
    /// Takes the attachment bytes as one byte array plus a UInt64 array of sizes, and fills the
    /// name buffer, the unmanaged offsets block and the error builder. Its 64-bit return is what
    /// StoreChatArchiveEntry hands back.
    /// </summary>
    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern Int64 Store_Chat_Archive_Entry ([MarshalAs(UnmanagedType.LPStr)] string server,
                                                  [MarshalAs(UnmanagedType.LPStr)] string directory,
                                                  [MarshalAs(UnmanagedType.LPStr)] string database,
                                                  [In] int chatType,
                                                  [MarshalAs(UnmanagedType.LPWStr)] string lpszEntryText,
                                                  [MarshalAs(UnmanagedType.LPWStr)] string lpszUser,
                                                  [In] int nAttachments,
                                                  [MarshalAs(UnmanagedType.LPWStr)] string lpszAttachmentList,
                                                  [In] UInt64[] lpnAttachmentSizes,
                                                  [In] byte[] lpAttachments,
                                                  [In, Out] byte[] lpszAttachmentNameBuffer,
                                                  [In] UInt32 dwAttachmentNameBufferSize,
                                                  [In, Out] IntPtr entry_offsets,
                                                  [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder error,
                                                  [In] UInt32 errorMessageSize);


    /// <summary>
    /// Fills the byte buffer and may update textSize through its reference. ReadChatArchiveEntries
    /// uses the int result as the count of entries whose offsets it copies.
    /// </summary>
    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern int Read_Chat_Archive_Entries([MarshalAs(UnmanagedType.LPStr)] string server,
                                                  [MarshalAs(UnmanagedType.LPStr)] string directory,
                                                  [MarshalAs(UnmanagedType.LPStr)] string database,
                                                  [In] int chatType,
                                                  [In, Out] byte[] textBuffer,
                                                  [In, Out] ref UInt32 textSize,
                                                  [In, Out] IntPtr line_offsets,
                                                  [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder error,
                                                  [In] UInt32 errorMessageSize);

    /// <summary>
    /// Like the next three imports, this takes only the entry string, with no server, directory or
    /// database arguments.
    /// </summary>
    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern int Get_Chat_Archive_Entry_Time([MarshalAs(UnmanagedType.LPWStr)] string entryText);

    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern IntPtr Get_Chat_Archive_Entry_Text([MarshalAs(UnmanagedType.LPWStr)] string entryText);

    /// <summary>
    /// The size is exchanged by reference as a 64-bit value, although the wrapper accepts a UInt32.
    /// </summary>
    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool Get_Chat_Archive_Entry_User ([MarshalAs(UnmanagedType.LPWStr)] string entryText,
                                                    [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder userName,
                                                    [In, Out] ref UInt64 userSize);

    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern int Get_Chat_Archive_Entry_Number_of_Attachments ([MarshalAs(UnmanagedType.LPWStr)] string entryText);

    /// <summary>
    /// Unlike the length query above, this takes the entry text as well as the store location. It
    /// writes the path into a StringBuilder whose capacity the wrapper sets from pathLength.
    /// </summary>
    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool Get_Chat_Archive_Entry_Attchament_FileName([MarshalAs(UnmanagedType.LPStr)] string server,
                                                                  [MarshalAs(UnmanagedType.LPStr)] string directory,
                                                                  [MarshalAs(UnmanagedType.LPStr)] string database,
                                                                  [MarshalAs(UnmanagedType.LPWStr)] string entryText,
                                                                  [In] int chatType,
                                                                  [In] int attachmentNo,
                                                                  [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder attachmentPath,
                                                                  [In, Out] ref UInt32 pathLength);


    /// <summary>
    /// The time is passed by reference so the native side can write it. The setter below takes it
    /// by value.
    /// </summary>
    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool Chat_Archive_Get_User_Last_Read_Time([MarshalAs(UnmanagedType.LPStr)] string pszServer,
                                                      [MarshalAs(UnmanagedType.LPStr)] string pszDir,
                                                      [MarshalAs(UnmanagedType.LPStr)] string pszDatabase,
                                                      [In] int chatType,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string lpszUser,
                                                      [In,Out] ref int pTextTime,
                                                      [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError,
                                                      [In] UInt32 dwErrorMessageSize);


    /// <summary>
    /// Reports errors into a StringBuilder, with dwErrorMessageSize as the size the native side is
    /// told.
    /// </summary>
    [DllImport("ms_scada_native.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool Chat_Archive_Set_User_Last_Read_Time([MarshalAs(UnmanagedType.LPStr)] string pszServer,
                                                      [MarshalAs(UnmanagedType.LPStr)] string pszDir,
                                                      [MarshalAs(UnmanagedType.LPStr)] string pszDatabase,
                                                      [In] int chatType,
                                                      [MarshalAs(UnmanagedType.LPWStr)] string lpszUser,
                                                      [In] int pTextTime,
                                                      [In, Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lpszError,
                                                      [In] UInt32 dwErrorMessageSize);

    /// <summary>
    /// pathLength is the caller's own reference, so any value the native call writes reaches the
    /// caller directly.
    /// </summary>
    public static bool GetStoreChatArchiveEntryAttchamentFileNameLength(string server, string directory, string database, int chatType, int attachmentNo, string attachmentName, ref UInt32 pathLength)
    {
      return Get_Store_Chat_Archive_Entry_Attchament_FileNameLength(server, directory, database, chatType, attachmentNo, attachmentName, ref pathLength);
    }

    /// <summary>
    /// Returns the native Int64 result, or 0 when loading the library or binding the function
    /// throws one of the two caught exceptions. In that case errorMessage comes back empty and the
    /// name buffer comes back as all NUL characters.
    /// </summary>
    public static Int64 StoreChatArchiveEntry(string server,
                                              string directory,
                                              string database,
                                              int chatType,
                                              string entryText,
                                              string username,
                                              int noAttachments,
                                              string attachmentList,
                                              UInt64[] attachmentSizes,
                                              byte[] attachmentBuffer,
                                              ref string attachmentNameBuffer,
                                              UInt32 AttachmentNameBufferSize,
                                              ref UInt32[] entry_offsets,
                                              ref string errorMessage,
                                              UInt32 errorMessageSize)
    {
      Int64 entry_offset = 0;

      // The unmanaged block is sized as four times the array length times eight bytes; for example
      // 3 offsets give 4*3*8 = 96 bytes. Without an offsets array a null pointer is passed, as in
      // ReadChatArchiveEntries.
      IntPtr entry_offsetsBuffer = entry_offsets == null ? IntPtr.Zero : Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(UInt32)) * entry_offsets.Length * System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int64)));

      // AttachmentNameBufferSize counts UTF-16 characters at 2 bytes each, so 260 gives a 520-byte
      // array.
      byte[] attachmentNameBufferBytes = new byte[(Int32)AttachmentNameBufferSize * 2];

      // Capacity is one more than errorMessageSize, which is the size passed to the native call.
      System.Text.StringBuilder error = new System.Text.StringBuilder(Convert.ToInt32(errorMessageSize)+1);

      try
      {
        entry_offset = Store_Chat_Archive_Entry(server,
                                                directory,
                                                database,
                                                chatType,
                                                entryText,
                                                username,
                                                noAttachments,
                                                attachmentList,
                                                attachmentSizes,
                                                attachmentBuffer,
                                                attachmentNameBufferBytes,
                                                AttachmentNameBufferSize,
                                                entry_offsetsBuffer,
                                                error,
                                                errorMessageSize);

        // Offsets are read back only if an array was given. The loop runs noAttachments times, so
        // the array is expected to hold at least that many elements.
        if (entry_offsets != null)
        {
          for (int i = 0; i < noAttachments; i++)
          {
            // Each offset is a 4-byte UInt32 at base + i*4, so the third one (i = 2) is read at
            // base + 8.
            IntPtr ptr = new IntPtr(entry_offsetsBuffer.ToInt64() + i * System.Runtime.InteropServices.Marshal.SizeOf(typeof(UInt32)));
            entry_offsets[i] = (UInt32)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(UInt32));
          }
        }
      }
      catch (System.TypeLoadException typeLoadEx)
      {
        // The message stays in a local and is not passed on. The method then carries on with
        // entry_offset still 0.
        string message = typeLoadEx.Message;
      }
      catch (System.BadImageFormatException badImageEx)
      {
        string message = badImageEx.Message;
      }

      // Runs after the try, whether the call returned or one of the caught exceptions arose. With
      // no offsets array the pointer is zero, and FreeHGlobal does nothing for it.
      Marshal.FreeHGlobal(entry_offsetsBuffer);

      errorMessage = error.ToString();
      // Decodes the whole array as UTF-16, so the string always has AttachmentNameBufferSize
      // characters. Unused space shows up as NUL characters and is not trimmed.
      attachmentNameBuffer = System.Text.Encoding.Unicode.GetString(attachmentNameBufferBytes, 0, attachmentNameBufferBytes.Length);

      return entry_offset;
    }

    /// <summary>
    /// textSize is both an input, giving the buffer size in characters, and an output the native
    /// side may change. Passing a null textBuffer makes the call run without a text buffer. The
    /// result is the native entry count, or 0 if one of the caught exceptions arises.
    /// </summary>
    public static int ReadChatArchiveEntries(string server,
                                                 string directory,
                                                 string database,
                                                 int chatType,
                                                 ref string textBuffer,
                                                 ref UInt32 textSize,
                                                 ref UInt32[] line_offsets,
                                                 ref string errorMessage,
                                                 UInt32 errorMessageSize)
    {
      int no_entries = 0;

      // textSize is read here, before the native call can change it; 100 characters give a
      // 200-byte buffer.
      byte[] textBufferBytes = new System.Byte[(Int32)textSize * 2];

      IntPtr entry_offsetsBuffer;

      // Uses the same sizing rule as StoreChatArchiveEntry, and a zero pointer when there is no
      // offsets array.
      if (line_offsets == null)
        entry_offsetsBuffer = IntPtr.Zero;
      else
        entry_offsetsBuffer = Marshal.AllocHGlobal(System.Runtime.InteropServices.Marshal.SizeOf(typeof(UInt32)) * line_offsets.Length * System.Runtime.InteropServices.Marshal.SizeOf(typeof(Int64)));

      System.Text.StringBuilder error = new System.Text.StringBuilder(Convert.ToInt32(errorMessageSize) + 1);

      // The byte array is dropped and null is passed, so the caller's textBuffer also stays null
      // afterwards.
      if (textBuffer == null)
      {
        textBufferBytes = null;
      }

      try
      {
        // textSize is passed by reference, so the caller sees whatever value the native side
        // leaves in it.
        no_entries = Read_Chat_Archive_Entries(server,
                                                   directory,
                                                   database,
                                                   chatType,
                                                   textBufferBytes,
                                                   ref textSize,
                                                   entry_offsetsBuffer,
                                                   error,
                                                   errorMessageSize);
        if (line_offsets != null)
        {
          // Copies one offset per returned entry, as many as line_offsets holds.
          for (int i = 0; i < no_entries && i < line_offsets.Length; i++)
          {
            // Uses the same 4-byte stride as in StoreChatArchiveEntry: entry i is read at base +
            // i*4.
            IntPtr ptr = new IntPtr(entry_offsetsBuffer.ToInt64() + i * System.Runtime.InteropServices.Marshal.SizeOf(typeof(UInt32)));
            line_offsets[i] = (UInt32)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(UInt32));
          }
        }
      }
      catch (System.TypeLoadException typeLoadEx)
      {
        // Swallowed like the other catch, leaving no_entries at 0 and line_offsets unchanged.
        string message = typeLoadEx.Message;
      }
      catch (System.BadImageFormatException badImageEx)
      {
        string message = badImageEx.Message;
      }

      // Frees the offsets block after the try; a zero pointer is ignored.
      Marshal.FreeHGlobal(entry_offsetsBuffer);

      if (textBuffer != null)
      {
        // The array keeps its length from the original textSize, so the string always has that
        // many characters, with NUL padding after the text the native side wrote.
        textBuffer = System.Text.Encoding.Unicode.GetString(textBufferBytes, 0, textBufferBytes.Length);
      }

      // Copied on success as well as on failure, so an empty string means the native side wrote
      // nothing.
      errorMessage = error.ToString();

      return no_entries;
    }

    /// <summary>
    /// Passes the entry string through and returns the native int unchanged.
    /// </summary>
    public static int GetChatArchiveEntryTime(string entryText)
    {
      return Get_Chat_Archive_Entry_Time(entryText);
    }

    public static string GetChatArchiveEntryText(string entryText)
    {
      // Copies the UTF-16 string at the returned pointer up to its terminator; a zero pointer
      // gives null.
      return Marshal.PtrToStringUni(Get_Chat_Archive_Entry_Text(entryText));
    }

    public static bool GetChatArchiveEntryUser (string entryText, ref string username, UInt32 userSize)
    {
      // The buffer holds userSize characters and the terminator, and the native side is told userSize.
      System.Text.StringBuilder localUser = new System.Text.StringBuilder(Convert.ToInt32(userSize)+1);

      // Widened to 64 bits for the native reference. Whatever the native side writes back is not
      // returned; only the text reaches the caller.
      UInt64 localSize = userSize;

      bool ret = Get_Chat_Archive_Entry_User(entryText,localUser,ref localSize);

      // Whatever the builder holds is copied, so a failed call can still return partial or empty
      // text along with false.
      username = localUser.ToString();
      
      return ret;
    }

    /// <summary>
    /// Returns the native count unchanged.
    /// </summary>
    public static int GetChatArchiveEntryNumberofAttachments (string entryText)
    {
      return Get_Chat_Archive_Entry_Number_of_Attachments(entryText);
    }

    public static bool GetChatArchiveEntryAttachmentFileName(string server, 
                                                             string directory,
                                                             string database,
                                                             string entryText, 
                                                             int chatType,
                                                             int attachmentNo,
                                                             ref string attachmentPath,
                                                             ref UInt32 pathLength)
    {
      // Capacity comes from pathLength before the call. Any new value the native side writes goes
      // back to the caller through the same reference.
      System.Text.StringBuilder localPath = new System.Text.StringBuilder(Convert.ToInt32(pathLength) + 1);

      bool ret = Get_Chat_Archive_Entry_Attchament_FileName(server,
                                                            directory,
                                                            database,
                                                            entryText,
                                                            chatType,
                                                            attachmentNo,
                                                            localPath,
                                                            ref pathLength);
      // The path is copied whether or not ret is true.
      attachmentPath = localPath.ToString();

      return ret;
    }

    /// <summary>
    /// textTime is in/out: its incoming value is passed to the native side, which may overwrite it.
    /// </summary>
    public static bool ChatArchiveGetUserLastReadTime(string server,
                                                      string directory,
                                                      string database,
                                                      int chatType,
                                                      string user,
                                                      ref int textTime,
                                                      ref string errorMessage,
                                                      UInt32 errorMessageSize)
    {
      // The builder holds errorMessageSize characters plus one, as in the other wrappers.
      StringBuilder error = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);

      bool ret = Chat_Archive_Get_User_Last_Read_Time(server,
                                                      directory,
                                                      database,
                                                      chatType,
                                                      user,
                                                      ref textTime,
                                                      error,
                                                      errorMessageSize);

      // Set even when ret is true, so callers should check ret before treating the message as an
      // error.
      errorMessage = error.ToString();

      return ret;

    }

    /// <summary>
    /// Same shape as the getter, but the time is sent by value and only the error text and the bool
    /// come back.
    /// </summary>
    public static bool ChatArchiveSetUserLastReadTime(string server,
                                                      string directory,
                                                      string database,
                                                      int chatType,
                                                      string user,
                                                      int textTime,
                                                      ref string errorMessage,
                                                      UInt32 errorMessageSize)
    {
      StringBuilder error = new StringBuilder(Convert.ToInt32(errorMessageSize) + 1);

      bool ret = Chat_Archive_Set_User_Last_Read_Time(server,
                                                      directory,
                                                      database,
                                                      chatType,
                                                      user,
                                                      textTime,
                                                      error,
                                                      errorMessageSize);

      // Filled from the builder whatever the result.
      errorMessage = error.ToString();

      return ret;
    }
  }
}
