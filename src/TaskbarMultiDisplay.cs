/*
 * Writes a byte array as the binary Settings value under the MMStuckRects3 path, swallowing any
 * exception such as a missing key.
 */
using Microsoft.Win32;
using System;

namespace TaskbarTool
{
    public class TaskbarMultiDisplay
    {
        public static void Set(byte[] bytes)
        {
            try
            {
                var key = Registry.CurrentUser.OpenSubKey(KeyData.MMPath, true);
                key.SetValue("Settings", bytes, RegistryValueKind.Binary);
            }
            catch (Exception)
            {
            }
        }
    }
}
