// Placeholder until issue 4: the save file's cipher, keyed by the device id.
using System;

public static class EncDec
{
    public static byte[] Decrypt(byte[] data, string key)
    {
        throw new NotImplementedException();
    }
}
