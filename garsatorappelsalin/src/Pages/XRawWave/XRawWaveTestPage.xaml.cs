/*
 * Turns a 16-bit value into a raw level waveform and sends it to a device over BLE.
 * WaveBitCodeRule sets the time unit and how many units each level lasts. Encode turns each data
 * bit, lowest first, into a high level then a low level, and then adds a high/low sync pair. The
 * page reads the data and a repeat count, wraps the encoded wave in a play request, and writes the
 * request bytes to the device connector held by the view model.
 */
using System;

using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using garsator.app.elsalin.ViewModel.Dev;
using ns.protocol.xdev.common.req;
using ns.protocol.xdev.common.wave;
using ns.lib.common;

namespace garsator.app.elsalin.Pages.XRawWaveTest
{
    /// <summary>
    /// All counts are in TUInUs units: at 1000 µs a 0 bit is 2 ms high then 4 ms low, a 1 bit is 4
    /// ms high then 2 ms low, and the sync is 2 ms high then 25 ms low.
    /// </summary>
    public class WaveBitCodeRule
    {
        /// <summary>
        /// 基础时钟周期 (微秒）
        /// </summary>
        public UInt32 TUInUs = 1000; //1000微秒，1KHz;

        public byte Bit0HCnt = 2;
        public byte Bit0LCnt = 4;

        public byte Bit1HCnt = 4;
        public byte Bit1LCnt = 2;

        public byte BitSHCnt = 2;
        public byte BitSLCnt = 25;

    }
    public class XRawWaveTestUtil
    {
        //0表示低电平；
        //1表示高电平；
        static public void EncodeOneLevel(byte enIndex, byte[] lvlArr, byte[] lvlTuNumArr, bool lvlH, byte tuNum  )
        {
            // The flag for level n is bit n%8 of byte n/8, so level 13 is bit 5 of byte 1; its
            // duration goes into slot n of lvlTuNumArr.
            int idx = enIndex / 8;
            byte nIndexBit = System.Convert.ToByte(enIndex % 8);

            byte temp = lvlArr[idx];
            temp = BitOperate.SetByteBit(temp, nIndexBit, lvlH);
            lvlArr[idx] = temp;

            lvlTuNumArr[enIndex] = tuNum;
        }

        static public DevXRawWaveInfo Encode(WaveBitCodeRule rule, UInt16 data)
        {
            DevXRawWaveInfo info = new DevXRawWaveInfo();

            //一位同步； 
            info.LvlNum = System.Convert.ToByte(System.Runtime.InteropServices.Marshal.SizeOf(typeof(UInt16)) * 8 * 2 + 2);
            info.TUInUs = rule.TUInUs;

            // LvlNum is 2*8*2+2 = 34. Ten flag bytes hold 80 bits and there are 80 duration
            // slots, so only the first 34 of each are used.
            info.LvlArr = new Byte[10];
            Array.Clear(info.LvlArr, 0, info.LvlArr.Length);

            info.LvlTUNumArr = new Byte[80];
            Array.Clear(info.LvlTUNumArr, 0, info.LvlTUNumArr.Length);


            // This counts levels, not bits: 16 bits times two levels gives 32. The loop adds 2 to
            // enIndexLvl each pass, so it runs 16 times with nShiftBits 0 to 15.
            int DATA_BIT_CNT = System.Runtime.InteropServices.Marshal.SizeOf(typeof(UInt16)) * 8 *2;

            int nShiftBits = 0;
            byte enIndexLvl = 0;

            //从低位开始编码；
            for (enIndexLvl = 0; enIndexLvl < DATA_BIT_CNT; )
            {
                // For data 0x0005, levels 0 and 1 get durations 4 and 2 (bit set), and levels 2
                // and 3 get 2 and 4 (bit clear).
                bool bSet = (data & (1 << nShiftBits)) > 0 ;

                EncodeOneLevel(enIndexLvl, info.LvlArr, info.LvlTUNumArr, true, bSet ? rule.Bit1HCnt : rule.Bit0HCnt);
                enIndexLvl++;

                EncodeOneLevel(enIndexLvl, info.LvlArr, info.LvlTUNumArr, false, bSet ? rule.Bit1LCnt : rule.Bit0LCnt);
                enIndexLvl++;

                nShiftBits++;
            }
            // The sync pair takes levels 32 and 33, which brings the count up to LvlNum of 34.
            EncodeOneLevel(enIndexLvl, info.LvlArr, info.LvlTUNumArr, true, rule.BitSHCnt );
            enIndexLvl++;

            EncodeOneLevel(enIndexLvl, info.LvlArr, info.LvlTUNumArr, false, rule.BitSLCnt);
            enIndexLvl++;

            return info;
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XRawWaveTestPage : ContentPage
    {
        protected DevViewModel DevVm = null;
        /// <summary>
        /// The view model must already have DevInfo set, because the send handler uses it with no
        /// null check.
        /// </summary>
        public XRawWaveTestPage(DevViewModel devVm)
        {
            InitializeComponent();

            DevVm = devVm;
        }

        protected void onBtnSendClicked(object sender, EventArgs e)
        {
            Entry enSendData = FindByName("enSendData") as Entry;
            Entry enRepeatTimes = FindByName("enRepeatTimes") as Entry;

            // The data is read as hex ("1A" is 26). Non-hex text, a value above FFFF or a repeat
            // count outside 0..255 sends nothing.
            UInt16 nSendData;
            byte nRepeatTimes;
            try
            {
                nSendData = UInt16.Parse(enSendData.Text, System.Globalization.NumberStyles.HexNumber);
                nRepeatTimes = Convert.ToByte(enRepeatTimes.Text);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentNullException)
            {
                Console.WriteLine("invalid input: " + ex.Message);
                return;
            }

            WaveBitCodeRule rule = new WaveBitCodeRule();

            DevXRawWaveInfo info = XRawWaveTestUtil.Encode(rule, nSendData);
            // The repeat count is carried in the rptTms field.
            DevPlayXRawWaveReq devPlayReq = DevPlayXRawWaveReq.Encode(seq:1, type:1, rptTms: nRepeatTimes, xRawWaveInfo: info);

            Console.WriteLine("play xraw wave:\r\n" + JsonConvert.SerializeObject(devPlayReq));

            // The serialized request struct is what goes to the device; the JSON line above is
            // only a log.
            Byte[] bleReqBytes = Convertor.StructToBytes(devPlayReq);
            DevVm.DevInfo.SendToBleConnector(bleReqBytes);
        }
    }
}
