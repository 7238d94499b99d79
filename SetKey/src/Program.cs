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
            object v;
            // No arguments means args[0] throws before any registry access.
            string arg = args[0];

            if(length > 1)
            {
                for(int i = 1; i < length; i ++)
                {
                    // Arguments are rejoined with single spaces, so a path split on spaces becomes
                    // the registry value name; runs of spaces or tabs in the path are not kept.
                    arg = arg + " " + args[i];
                }
            }

            // The true flag opens the key writable; SetValue needs that.
            myKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers",true);
            if (myKey != null)
			{
				try
				{
					v = myKey.GetValue(arg);
					if(v != null)
                        myKey.DeleteValue(arg);
                    myKey.SetValue(arg, "# WINXPSP2");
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
					// Reached only when the Layers key does not exist yet.
					myKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers");
                    myKey.SetValue(arg, "# WINXPSP2");
				}
				catch {
					
				}
				

			}
        }
    }
}
