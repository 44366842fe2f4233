/*
 * Encodes and decodes the text of a device-sharing QR code. Encoding packs model (2 bytes, low
 * byte first), version (1), GUID (16) and token (8) into 27 bytes. It masks them with the shared
 * XDevTableMaskSvc and writes the bytes as decimal numbers joined by dots after the prefix
 * "+xdev.1;". Decoding reverses each step and reads the fields back at the same offsets.
 * Validation failures return error number -998; the decode outputs stay as they were, and codeText
 * stays null.
 */
using System;
using System.Linq;
using System.Text;
using ns.tellania.cmn.error;
using garsator.app.elsalin.Data;

namespace garsator.app.elsalin.Util
{
    public class SwBaQrCodeUtil
    {
        public static Error EncodeSaBwDevShareQrCode(ushort devModel, byte ver, string gid, byte[] tokenArr
            , ref string codeText)
        {
            Error err = new Error();
            codeText = null;
            if (string.IsNullOrEmpty(gid) || null == tokenArr)
            {
                err.No = -998;
                return err;
            }

            if (tokenArr.Length != 8)
            {
                err.No = -998;
                return err;
            }

            Guid guid;
            bool b = Guid.TryParse(gid, out guid);
            if (!b)
            {
                err.No = -998;
                return err;
            }

            //二维码片段。
            var modelArr = new byte[] { Convert.ToByte((devModel >> 0) & 0xff), Convert.ToByte((devModel >> 8) & 0xff) };
            var verArr = new byte[] { ver };
            var gidByteArr = guid.ToByteArray();

            var offset = 0;
            var dataAry = new byte[modelArr.Length + verArr.Length + gidByteArr.Length + tokenArr.Length];
            Array.Copy(modelArr, 0, dataAry, offset, modelArr.Length);
            offset += modelArr.Length;
            Array.Copy(verArr, 0, dataAry, offset, verArr.Length);
            offset += verArr.Length;
            Array.Copy(gidByteArr, 0, dataAry, offset, gidByteArr.Length);
            offset += gidByteArr.Length;
            Array.Copy(tokenArr, 0, dataAry, offset, tokenArr.Length);

            var encDataArr = DataContext.Instance.XDevTableMaskSvc.Mask(dataAry);

            var sb = new StringBuilder();
            for (var i = 0; i < encDataArr.Length; ++i)
            {
                // Example: masked bytes [5, 200, 17] produce "5.200.17".
                sb.Append($"{encDataArr[i]}");
                if ((i + 1) < encDataArr.Length)
                {
                    sb.Append('.');
                }
            }

            codeText = "+xdev.1;" + sb.ToString();

            return err;
        }

        public static Error DecodeSaBwDevShareQrCode(string textCode, ref string gid, ref UInt16 model, ref byte ver, ref byte[] tokenArr)
        {
            Error err = new Error();

            if (string.IsNullOrEmpty(textCode))
            {
                err.No = -998;
                return err;
            }
            // The prefix must start at index 0; any text before it rejects the code.
            if (textCode.IndexOf("+xdev.1;") != 0)
            {
                err.No = -998;
                return err;
            }

            var strAryAry = textCode.Split(";");
            if (strAryAry.Length < 2)
            {
                err.No = -998;
                return err;
            }

            // Only the text between the first and second ';' is parsed. A piece that is not a
            // number from 0 to 255 makes Convert.ToByte throw instead of returning -998.
            var strAry = strAryAry[1].Split(".");
            var u8Arr = new byte[strAry.Length];
            for (var i = 0; i < strAry.Length; ++i)
            {
                u8Arr[i] = Convert.ToByte(strAry[i]);
            }

            var byteAry = DataContext.Instance.XDevTableMaskSvc.Unmask(u8Arr);
            // 2 + 1 + 16 + 8 = 27, the length the encoder writes.
            var dataLen = 27;
            if (byteAry.Length != dataLen)
            {
                err.No = -998;
                return err;
            }

            var offset = 0;
            model = Convert.ToUInt16((byteAry[0 + 0]) | (byteAry[0 + 1] << 8));
            offset += 2;

            ver = byteAry[offset];
            offset += 1;

            var gidArr = new byte[16];
            Array.Copy(byteAry, offset, gidArr, 0, 16);
            offset += 16;
            // new Guid(byte[]) reads the same byte order that ToByteArray produced, so the string
            // matches the encoder's gid, in lowercase hyphenated form.
            Guid guid = new Guid(gidArr);
            gid = guid.ToString();

            tokenArr = new byte[8];
            Array.Copy(byteAry, offset, tokenArr, 0, 8);
            offset += 8;

            return err;
        }
    }
}
