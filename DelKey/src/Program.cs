/*
 * Deletes the value named by all command-line arguments, joined with spaces, from the current
 * user's AppCompatFlags\Layers key if it exists.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
namespace DelKey
{
    class Program
    {
        static void Main(string[] args)
        {
          RegistryKey delkey;
          int length = args.Length;
          object value;
          string path = args[0];
          int curArg;
          // Example: args {"C:\My", "App.exe"} become "C:\My App.exe", rebuilding a path that was
          // split at its spaces.
          if (length > 1)
            for(curArg = 1; curArg < length; curArg = curArg + 1)
              path = path + " " + args[curArg];
          // The key is opened writable so DeleteValue can run; the call returns null when the key
          // is absent.
          delkey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
          if (delkey != null)
          {
              try
              {
                value = delkey.GetValue(path);
                if (value != null)
                  delkey.DeleteValue(path);
               }
              catch (Exception ex)
              {
                  MessageBox.Show("Exception caught" + ex);
              }
          }
        }
    }
}
