/*
 * Packs a list of typed values into an encrypted, checksummed frame for sending, and unpacks a
 * received frame back into values. BuildMessage writes an instruction byte, a count, a five-byte
 * entry per value (type code plus absolute data offset) and the raw value bytes. It encrypts that
 * block with Ses and prepends a 4-byte length, a two-byte prefix, a version byte and an XOR
 * checksum of the ciphertext. AnalyseMessage takes the frame without its 4-byte length, checks
 * prefix, version and checksum, decrypts, and walks the entry table, returning null on any bounds
 * or type error. Type codes and offset layout must stay identical in both methods.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Web;

namespace SolteVex.MessageClient
{
    /// <summary>
    /// 说明：应用程序运行的工具类。
    /// </summary>
    class Utility
    {

        #region 消息合并加密
        /// <summary>
        /// 校验和算法，所有的byte碰撞结果为0时取32(为了消息之间截断准确)。
        /// </summary>
        /// <param name="input"></param>
        /// <param name="StartIndex"></param>
        /// <returns></returns>
        private static byte DataSignature(byte[] input, int StartIndex)
        {
            // When StartIndex equals input.Length the loop below runs zero times, so ret stays 0
            // and is turned into 32, the same result as this guard.
            if (input == null || input.Length < StartIndex)
                return 32;

            byte ret = 0;
            // XOR of every byte from StartIndex to the end; for example the bytes 0x05, 0x05 give
            // 0, which the next check maps to 32, so the signature byte is never zero.
            for (int i = StartIndex; i < input.Length; i++)
                ret ^= input[i];

            if (ret == 0)
                ret = 32;

            return ret;
        }

        /// <summary>
        /// 压缩字符串为Byte[]
        /// </summary>
        /// <param name="input">要压缩的字符串</param>
        /// <returns></returns>
        private static byte[] CompressString(byte[] input)
        {
            // Produces zlib-format output, so DecompressString must use the matching
            // ZlibStream.UncompressBuffer.
            return Ionic.Zlib.ZlibStream.CompressBuffer(input);
        }

        /// <summary>
        /// 将压缩的byte[]解压返回，截取起始位置和长度
        /// </summary>
        /// <param name="input"></param>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private static string DecompressString(byte[] input, int start, int count)
        {
            byte[] inputCompress = new byte[count];
            // Only the count bytes of this one item are copied out, so neighbouring items are not
            // fed to the inflater.
            Array.Copy(input, start, inputCompress, 0, count);
            inputCompress = Ionic.Zlib.ZlibStream.UncompressBuffer(inputCompress);
            // The inflated bytes are decoded as GB2312, the encoding BuildMessage used before
            // compressing.
            return System.Text.Encoding.GetEncoding("GB2312").GetString(inputCompress);
        }

        /// <summary>
        /// 将输入的内容合并加密后返回，用在需要发送网络消息之前
        /// </summary>
        /// <param name="Ses_Key">消息传输加密秘钥</param>
        /// <param name="Instruct">消息头部指令</param>
        /// <param name="Params">被合并消息对象集合</param>
        /// <returns></returns>
        public static byte[] BuildMessage(string Ses_Key, byte Instruct, params object[] Params)
        {
            System.Collections.Generic.List<byte> DataArea = new System.Collections.Generic.List<byte>();
            // The header is one count byte plus five bytes per value: one type code and a 4-byte
            // data offset.
            byte[] HeaderArea = new byte[1 + Params.Length * 5];

            // The count is stored in one byte and AnalyseMessage reads it back as one byte.
            HeaderArea[0] = (byte)Params.Length;    //消息中第一个字节必须是被合并的个数,HeaderArea长度暂定为消息个数
            // Offsets are measured in RealOut, which puts the instruction byte before the header;
            // with two values the header is 1 + 2*5 = 11 bytes, so data starts at 1 + 11 = 12 =
            // 2*5 + 2. This lets AnalyseMessage use the offsets directly on the decrypted block.
            int Pos_Start = Params.Length * 5 + 2;  //数据区的实际起始位置,HeaderArea和DataArea组合起始偏移为实际位置

            for (int i = 0; i < Params.Length; i++)
            {
                object obj = Params[i];
                byte[] obj_bytes = null;
                byte DataArea_Type;
                if (obj is char)
                {
                    // A char becomes 2 bytes here, which is the size case 1 of AnalyseMessage
                    // checks for.
                    obj_bytes = BitConverter.GetBytes((char)obj);       //每次数据最开始的一个字节为数据类型，如果是数值型则后续的四个数据长度为实际长度，如果是字符型则后续的四个数据长度为实际字节数量。
                    DataArea_Type = 1;
                }
                else if (obj is byte)
                {
                    obj_bytes = new byte[1] { (byte)obj };
                    DataArea_Type = 2;
                }
                else if (obj is bool)
                {
                    obj_bytes = BitConverter.GetBytes((bool)obj);
                    DataArea_Type = 3;
                }
                else if (obj is short)
                {
                    obj_bytes = BitConverter.GetBytes((short)obj);
                    DataArea_Type = 4;
                }
                else if (obj is ushort)
                {
                    obj_bytes = BitConverter.GetBytes((ushort)obj);
                    DataArea_Type = 5;
                }
                else if (obj is int)
                {
                    obj_bytes = BitConverter.GetBytes((int)obj);
                    DataArea_Type = 6;
                }
                else if (obj is uint)
                {
                    obj_bytes = BitConverter.GetBytes((uint)obj);
                    DataArea_Type = 7;
                }
                else if (obj is long)
                {
                    obj_bytes = BitConverter.GetBytes((long)obj);
                    DataArea_Type = 8;
                }
                else if (obj is ulong)
                {
                    obj_bytes = BitConverter.GetBytes((ulong)obj);
                    DataArea_Type = 9;
                }
                else if (obj is float)
                {
                    obj_bytes = BitConverter.GetBytes((float)obj);
                    DataArea_Type = 10;
                }
                else if (obj is double)
                {
                    obj_bytes = BitConverter.GetBytes((double)obj);
                    DataArea_Type = 11;
                }
                else if (obj is string)
                {
                    obj_bytes = Encoding.GetEncoding("GB2312").GetBytes((string)obj);
                    DataArea_Type = 12;

                    #region 针对1K上的字符串进行内容压缩
                    // The threshold counts characters, not encoded bytes; the type changes to 13
                    // only when compression returns non-empty output, otherwise the plain GB2312
                    // bytes stay under type 12.
                    if (((string)obj).Length >= 1024)
                    {
                        byte[] obj_bytes_Compress = CompressString(obj_bytes);

                        if ((obj_bytes_Compress != null) && (obj_bytes_Compress.Length > 0))
                        {
                            obj_bytes = obj_bytes_Compress;
                            DataArea_Type = 13;
                        }
                    }
                    #endregion
                }
                else if (obj is DateTime)
                {
                    // A DateTime is sent as text under type 12, so the receiver gets a string
                    // back, not a DateTime.
                    obj_bytes = Encoding.GetEncoding("GB2312").GetBytes(((DateTime)obj).ToString("yyyy-MM-dd HH:mm:ss"));
                    DataArea_Type = 12;
                }
                else
                {
                    // Any other type, including a null element (the is checks are all false for
                    // null), ends the build with an exception.
                    throw new Exception("Utility.BuildMessage 中存在不支持转换到 byte[] 的数据类型。");
                }

                if (obj_bytes == null)
                {
                    throw new Exception("Utility.BuildMessage 中转换了一个空的 byte[]。");
                }

                //记录数据长度
                HeaderArea[i * 5 + 1] = DataArea_Type;
                // The offset is written in machine byte order and AnalyseMessage reads it back
                // with BitConverter.ToInt32 the same way.
                byte[] Pos_Bytes = BitConverter.GetBytes(Pos_Start);
                Array.Copy(Pos_Bytes, 0, HeaderArea, i * 5 + 2, 4);

                //记结束位置相同，起始位置不断增加
                Pos_Start += obj_bytes.Length;
                // Bytes are appended in the same order the offsets were assigned, so each offset
                // points at its own bytes; strings carry no length field, and the receiver derives
                // it from the next offset.
                foreach (byte k in obj_bytes)
                {
                    DataArea.Add(k);
                }
            }
            
            //整理成输出
            byte[] RealOut = new byte[1 + HeaderArea.Length + DataArea.Count];
            // Example with Params (int 5, "ab"): RealOut is [instruct, 2, 6, offset 12, 12, offset
            // 16, four int bytes, 'a', 'b'], 18 bytes in all.
            RealOut[0] = Instruct;
            Array.Copy(HeaderArea, 0, RealOut, 1, HeaderArea.Length);
            DataArea.CopyTo(RealOut, 1 + HeaderArea.Length);

            //计算加密后数据的实际长度
            Shove._Security.Ses sec = new Shove._Security.Ses(Ses_Key, "GB2312");
            // The encrypted size can differ from RealOut's size, so the output buffer is sized by
            // asking Ses first.
            int RealOutLength = sec.GetEncryptResultLength(RealOut);

            //创建返回结果
            byte[] result = new byte[RealOutLength + 8];

            // The length field counts everything after itself: 2 prefix bytes, 1 version byte, 1
            // signature byte and the ciphertext, hence +4; the whole result is 8 bytes longer than
            // the ciphertext.
            byte[] PackLength = BitConverter.GetBytes(RealOutLength + 4);       //消息前四个byte为包长
            byte[] RealOutEncode = new byte[RealOutLength];

            sec.Encrypt(RealOut, RealOutEncode);
            Array.Copy(PackLength, 0, result, 0, 4);                            //前四个byte为消息长度，不包括自己
            Array.Copy(MessagePreFix, 0, result, 4, 2);                         //5 6 byte为消息前缀，表示这是一个合法的消息组合
            result[6] = MessageVersion;                                         //第七个byte用来进行消息版本兼容
            Array.Copy(RealOutEncode, 0, result, 8, RealOutLength);             //9 - 3/4 为消息内容
            // The checksum is set last because it covers the ciphertext from index 8 to the end;
            // AnalyseMessage recomputes it over the same span, which sits at index 4 once the
            // length field is gone.
            result[7] = DataSignature(result, 8);                               //第八个byte用来进行防碰撞校验
            return result;
        }

        /// <summary>
        /// 将缓冲区的内容拆分合并加密信息后返回消息列表，用在收到网络消息之后
        /// </summary>
        /// <param name="Ses_Key">消息传输加密秘钥</param>
        /// <param name="Content">消息内容</param>
        /// <param name="Instruct">消息指令</param>
        /// <returns></returns>
        public static System.Collections.Generic.IList<object> AnalyseMessage(string Ses_Key, byte[] Content, ref byte Instruct)
        {
            // Content must begin at the prefix; the 4-byte length field is expected to be already
            // removed by the receiving side.
            if (Content == null || Content.Length < 6)
                return null;
            if (!(Content[0] == MessagePreFix[0] && Content[1] == MessagePreFix[1] && Content[2] == MessageVersion && Content[3] == DataSignature(Content, 4)))    //包头校验失败
                return null;

            Shove._Security.Ses sec = new Shove._Security.Ses(Ses_Key, "GB2312");
            // Dropping prefix, version and signature (4 bytes) leaves only the ciphertext.
            byte[] RealContend = new byte[Content.Length - 4];  //去掉前面的四个字节长度
            Array.Copy(Content, 4, RealContend, 0, Content.Length - 4);

            byte[] Dec_Content = new byte[RealContend.Length];
            int DecryptedLength = 0;
            sec.Decrypt(RealContend, RealContend.Length, Dec_Content, ref DecryptedLength);

            // The decrypted data must hold at least the instruction and count bytes and fit the
            // buffer; trimming to DecryptedLength drops padding so that lengths measured to the
            // end of Content_Copy are exact.
            if (DecryptedLength < 2 || DecryptedLength > Dec_Content.Length)
                return null;

            byte[] Content_Copy = new byte[DecryptedLength];    //去掉返回之后尾部补全的字符
            Array.Copy(Dec_Content, Content_Copy, DecryptedLength);

            System.Collections.Generic.List<object> objArray = new System.Collections.Generic.List<object>();
            Instruct = Content_Copy[0];
            byte Params_Num = Content_Copy[1];

            if (Params_Num == 0)    //消息合并个数为0，不做处理。
                return objArray;

            // The whole entry table must lie inside the decrypted data before any offset or type
            // byte is read from it.
            if (!InRange(Content_Copy, 2, Params_Num * 5))
                return null;

            for (byte i = 0; i < Params_Num; i++)
            {
                int CurPos_Byte = 2 + i * 5;
                // The offset is absolute in Content_Copy, in the same coordinates BuildMessage
                // used for Pos_Start.
                int ItemPos = BitConverter.ToInt32(Content_Copy, CurPos_Byte + 1);
                switch (Content_Copy[CurPos_Byte])
                {
                    case 1:
                        if (!InRange(Content_Copy, ItemPos, 2))
                            return null;
                        objArray.Add(BitConverter.ToChar(Content_Copy, ItemPos));
                        break;
                    case 2:
                        if (!InRange(Content_Copy, ItemPos, 1))
                            return null;
                        objArray.Add(Content_Copy[ItemPos]);
                        break;
                    case 3:
                        if (!InRange(Content_Copy, ItemPos, 1))
                            return null;
                        objArray.Add(BitConverter.ToBoolean(Content_Copy, ItemPos));
                        break;
                    case 4:
                        if (!InRange(Content_Copy, ItemPos, 2))
                            return null;
                        objArray.Add(BitConverter.ToInt16(Content_Copy, ItemPos));
                        break;
                    case 5:
                        if (!InRange(Content_Copy, ItemPos, 2))
                            return null;
                        objArray.Add(BitConverter.ToUInt16(Content_Copy, ItemPos));
                        break;
                    case 6:
                        if (!InRange(Content_Copy, ItemPos, 4))
                            return null;
                        objArray.Add(BitConverter.ToInt32(Content_Copy, ItemPos));
                        break;
                    case 7:
                        if (!InRange(Content_Copy, ItemPos, 4))
                            return null;
                        objArray.Add(BitConverter.ToUInt32(Content_Copy, ItemPos));
                        break;
                    case 8:
                        if (!InRange(Content_Copy, ItemPos, 8))
                            return null;
                        objArray.Add(BitConverter.ToInt64(Content_Copy, ItemPos));
                        break;
                    case 9:
                        if (!InRange(Content_Copy, ItemPos, 8))
                            return null;
                        objArray.Add(BitConverter.ToUInt64(Content_Copy, ItemPos));
                        break;
                    case 10:
                        if (!InRange(Content_Copy, ItemPos, 4))
                            return null;
                        objArray.Add(BitConverter.ToSingle(Content_Copy, ItemPos));
                        break;
                    case 11:
                        if (!InRange(Content_Copy, ItemPos, 8))
                            return null;
                        objArray.Add(BitConverter.ToDouble(Content_Copy, ItemPos));
                        break;
                    case 12:
                        int ItemLength;
                        // Strings carry no length: it is the gap to the next entry's offset, which
                        // sits at CurPos_Byte + 6, or to the end of the data for the last entry;
                        // offsets 12 and 16 give length 4, and a negative gap fails InRange.
                        if (i == Params_Num - 1)
                        {
                            ItemLength = Content_Copy.Length - ItemPos;
                        }
                        else
                        {
                            int nextItemPos = BitConverter.ToInt32(Content_Copy, CurPos_Byte + 6);
                            ItemLength = nextItemPos - ItemPos;
                        }
                        if (!InRange(Content_Copy, ItemPos, ItemLength))
                            return null;
                        if (ItemLength == 0)
                        {
                            objArray.Add("");
                        }
                        else
                        {
                            objArray.Add(Encoding.GetEncoding("GB2312").GetString(Content_Copy, ItemPos, ItemLength));
                        }
                        break;
                    case 13:
                        // Same length rule as type 12; the slice is then inflated and decoded by
                        // DecompressString.
                        if (i == Params_Num - 1)
                        {
                            ItemLength = Content_Copy.Length - ItemPos;
                        }
                        else
                        {
                            int nextItemPos = BitConverter.ToInt32(Content_Copy, CurPos_Byte + 6);
                            ItemLength = nextItemPos - ItemPos;
                        }
                        if (!InRange(Content_Copy, ItemPos, ItemLength))
                            return null;
                        if (ItemLength == 0)
                        {
                            objArray.Add("");
                        }
                        else
                        {
                            objArray.Add(DecompressString(Content_Copy, ItemPos, ItemLength));
                        }
                        break;
                    // An unknown type code rejects the whole message rather than skipping the
                    // item.
                    default:
                        return null;
                }
            }
            return objArray;
        }

        /// <summary>
        /// 判断从指定位置开始的指定长度是否位于数组范围内
        /// </summary>
        private static bool InRange(byte[] buffer, int start, int count)
        {
            // Comparing start with Length - count avoids adding a possibly huge offset from the
            // message to count; with Length 18 and start 16, count 2 passes (16 <= 16) and count 3
            // fails.
            return start >= 0 && count >= 0 && start <= buffer.Length - count;
        }
        #endregion

        /// <summary>
        /// 消息前缀
        /// </summary>
        static byte[] MessagePreFix = { 0x08, 0x12 };

        /// <summary>
        /// 消息协议不同的识别号
        /// </summary>
        static byte MessageVersion = 0x0F;

    }
}
