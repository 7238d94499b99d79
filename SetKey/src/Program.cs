/*
 * Joins the command-line arguments into one program path and stores it as a value named by that
 * path, with data "# WINXPSP2", under the current user's AppCompatFlags\Layers key, creating the
 * key when absent.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SetKey
{
    class Program
    {
        static void Main(string[] args)
        {
			RegistryKey myKey;
            int length = args.Length;
            object value;
            string path = args[0];

            if(length > 1)
            {
                // Rejoins arguments with single spaces, so C:\My App\a.exe split into two
                // arguments becomes one path again.
                for(int i = 1; i < length; i ++)
                {
                    path = path + " " + args[i];
                }
            }

            myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers",true);
            if (myKey != null)
			{
				try
				{
					value = myKey.GetValue(path);
					if(value != null)
                        myKey.DeleteValue(path);
                    myKey.SetValue(path, "# WINXPSP2");
				}
				catch (Exception e)
				{
					MessageBox.Show("Exception caught" + e);
				}
			}
			else
			{
				try
				{
					// Errors in this branch produce no message.
					myKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers");
                    myKey.SetValue(path, "# WINXPSP2");
				}
				catch {
					
				}
				

			}
        }
    }
}
