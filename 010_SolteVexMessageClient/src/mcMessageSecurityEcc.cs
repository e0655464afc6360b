/*
 * Wraps a native ECC library loaded by P/Invoke from SolteVex.EccEncry.dll. Each public mc method
 * forwards to a private unsafe method that pins the managed arrays, calls the native function, and
 * copies the bytes returned through an out pointer into a new managed array. Lengths travel as
 * ushort values, passed as one-element arrays that the native side writes into. Caught exceptions
 * are stored in error_desc, read back through mcEccGetErrorReason, and signalled by a false
 * return.
 */
using System;
using System.Runtime.InteropServices;
using Shove._Security;
using Shove._IO;
using System.Windows.Forms;
using static Shove._Convert;
using System.Data.SQLite;
using System.IO;

namespace SolteVex.MessageClient
{
    public class mcMessageSecurityEcc
    {
        [DllImport("SolteVex.EccEncry.dll")]
        unsafe static extern void Ecc_Clear(byte* pt);

        /// <summary>
        /// Each byte** parameter receives a pointer to a native buffer, and the matching ushort[]
        /// receives that buffer's length in element 0.
        /// </summary>
        [DllImport("SolteVex.EccEncry.dll")]
        unsafe static extern void Ecc_GenerateKeys(ushort encrySize, byte** pubKey, ushort[] pkLen, byte** priKey, ushort[] skLen);

        [DllImport("SolteVex.EccEncry.dll")]
        unsafe static extern void Ecc_Encrypt(byte* pubKey, ushort pkLen, byte* data, ushort inLen, byte** outData, ushort[] outLen);

        [DllImport("SolteVex.EccEncry.dll")]
        unsafe static extern void Ecc_Decrypt(byte* pubKey, ushort pkLen, byte* priKey, ushort skLen, byte* data, ushort inLen, byte** outData, ushort[] outLen);

        public Ses ses = null;
        string error_desc = "";

        /// <summary>
        /// Only checks that the DLL file exists in the application's base directory; the runtime
        /// loads the library itself on the first native call.
        /// </summary>
        public bool mcEccInitial()
        {
            if (!File.Exists(AppDomain.CurrentDomain.BaseDirectory + "SolteVex.EccEncry.dll"))
            {
                new Log("Error").Write("SolteVex.EccEncry.dll文件未找到！");
                error_desc = "缺失重要文件，请重装安装客户端或查看日志！";
                return false;
            }
            return true;
        }

        public bool mcGenerateKey(ushort encrySize, out byte[] pkValue, out ushort pkLen, out byte[] skValue, out ushort skLen)
        {
            return EccGenerateKey(encrySize, out pkValue, out pkLen, out skValue, out skLen);
        }

        public bool mcEccEncrypt(ref byte[] pKey, ushort pklen, out byte[] outputStr, byte[] inputStr)
        {
            return EccEncrypt(ref pKey, pklen, out outputStr, inputStr);
        }

        public bool mcEccDecrypt(byte[] pKey, ushort pklen, byte[] sKey, ushort sklen, out byte[] outputStr, byte[] inputStr)
        {
            return EccDecrypt(pKey, pklen, sKey, sklen, out outputStr, inputStr);
        }

        public string mcEccGetErrorReason()
        {
            return error_desc;
        }

        public void mcEccRelease(byte[] pt)
        {
            EccRelease(pt);
        }

        /// <summary>
        /// Pins pt and passes the address of its first byte to Ecc_Clear. An empty array throws on
        /// pt[0], and the catch records the message in error_desc.
        /// </summary>
        unsafe private void EccRelease(byte[] pt)
        {
            try
            {
                fixed (byte* pt2 = &pt[0])
                {
                    Ecc_Clear(pt2);
                }
            }
            catch (Exception ex)
            {
                error_desc = ex.Message;
            }
        }

        /// <summary>
        /// The catch also covers a DllNotFoundException or EntryPointNotFoundException raised by
        /// the first native call. In that case both keys come back null and both lengths zero.
        /// </summary>
        unsafe private bool EccGenerateKey(ushort encrySize, out byte[] keyvalue, out ushort pk_len, out byte[] skvalue, out ushort sk_len)
        {
            try
            {
                ushort[] pk_len2 = new ushort[1];
                ushort[] sk_len2 = new ushort[1];
                byte* pKey = null;
                byte* sKey = null;
                // The native call writes pointers to its own buffers into pKey and sKey. The loops
                // below copy pk_len2[0] and sk_len2[0] bytes from them into managed arrays.
                Ecc_GenerateKeys(encrySize, &pKey, pk_len2, &sKey, sk_len2);

                keyvalue = new byte[pk_len2[0]];
                skvalue = new byte[sk_len2[0]];

                for (int i = 0; i < pk_len2[0]; ++i)
                    keyvalue[i] = pKey[i];

                pk_len = pk_len2[0];

                for (int i = 0; i < sk_len2[0]; ++i)
                    skvalue[i] = sKey[i];

                sk_len = sk_len2[0];

                return true;
            }
            catch (Exception ex)
            {
                error_desc = ex.Message;
                pk_len = 0;
                keyvalue = null;
                sk_len = 0;
                skvalue = null;
                return false;
            }
        }

        unsafe private bool EccEncrypt(ref byte[] pkey, ushort pklen, out byte[] output, byte[] input)
        {
            {
                ushort[] outLen = new ushort[1];
                ushort[] inLen = new ushort[1];
                // The input length is cast to ushort, so input must be at most 65535 bytes; 70000
                // bytes would be passed as 4464.
                inLen[0] = (ushort)(input.Length);
                byte* outputPointer = null;
                // The arrays are pinned so the native call sees stable addresses. Both must be
                // non-empty, because taking &x[0] of an empty array throws here, before the try is
                // entered.
                fixed (byte* pkey2 = &pkey[0])
                {
                    fixed (byte* input2 = &input[0])
                    {
                        try
                        {
                            Ecc_Encrypt(pkey2, pklen, input2, inLen[0], &outputPointer, outLen);

                            output = new byte[outLen[0]];

                            for (int i = 0; i < outLen[0]; ++i)
                                output[i] = outputPointer[i];

                            return true;
                        }
                        catch (Exception ex)
                        {
                            error_desc = ex.Message;
                            output = null;
                            return false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as EccEncrypt, with the private key pinned as well; the same
        /// ushort length limit and non-empty rule apply to all three arrays.
        /// </summary>
        unsafe private bool EccDecrypt(byte[] pkey, ushort pklen, byte[] skey, ushort sklen, out byte[] output, byte[] input)
        {
            ushort[] outLen = new ushort[1];
            ushort[] inLen = new ushort[1];
            inLen[0] = (ushort)(input.Length);

            byte* decryptext = null;
            fixed (byte* pkey2 = &pkey[0])
            {
                fixed (byte* skey2 = &skey[0])
                {
                    fixed (byte* input2 = &input[0])
                    {
                        try
                        {
                            Ecc_Decrypt(pkey2, pklen, skey2, sklen, input2, inLen[0], &decryptext, outLen);

                            output = new byte[outLen[0]];
                            for (int i = 0; i < outLen[0]; ++i)
                                output[i] = decryptext[i];

                            return true;
                        }
                        catch (Exception ex)
                        {
                            error_desc = ex.Message;
                            output = null;
                            return false;
                        }
                    }
                }
            }
        }

    }
}
