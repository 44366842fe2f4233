/*
 * Records a byte list tied to a device, with how, when, where and by whom it was recorded, and
 * converts that list to and from dash-separated hex text. IsLegal requires every field to be
 * present and the action to be one that XDevFIdRecordAction knows. XDevFIdUtil round-trips:
 * ToStringFId of [0xAE, 0x43] gives "AE-43", and ToArrayFId of that gives the two bytes back.
 */
using ns.tellania.cmn;
using Newtonsoft.Json;
using System.Text;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ns.tellania.xdevdata.fid
{
    public class XDevFId
    { 
        [JsonProperty("devGId")]
        public string DevGId { get; set; }

        /// <summary>
        /// FId list format eg. AE-43-12-29
        /// </summary>
        [JsonProperty("fIdArr")]
        public IList<byte> FIdArr { get; set; }

        [JsonProperty("recordAction")]
        public string RecordAction { get; set; }

        [JsonProperty("recordTms")]
        public long RecordTms { get; set; }

        [JsonProperty("recordTerminal")]
        public string RecordTerminal { get; set; }

        [JsonProperty("operatorGId")]
        public string OperatorGId { get; set; }

        public XDevFId()
        {}

        public XDevFId(string devGId, List<byte> fIdArr, string recAct, long recTms, string recTerminal, string opGId)
        {
            DevGId = devGId;
            FIdArr = fIdArr;
            RecordAction = recAct;
            RecordTms = recTms;
            RecordTerminal = recTerminal;
            OperatorGId = opGId;
        }

        /// <summary>
        /// Checks run in field order and return false at the first failure; an empty byte list is
        /// rejected like a null one.
        /// </summary>
        public static bool IsLegal(XDevFId dFId)
        {
            if(dFId == null)
            {
                return false;
            }
            if(!GarsatorItem.IsLegalGuid(dFId.DevGId))
            {
                return false;
            }
            if(dFId.FIdArr == null)
            {
                return false;
            }
            if(dFId.FIdArr.Count == 0)
            {
                return false;
            }
            // The action match ignores case.
            if(!XDevFIdRecordAction.IsLegal(dFId.RecordAction))
            {
                return false;
            }
            if(dFId.RecordTms == 0)
            {
                return false;
            }
            if(string.IsNullOrEmpty(dFId.RecordTerminal))
            {
                return false;
            }
            if (!GarsatorItem.IsLegalGuid(dFId.OperatorGId))
            {
                return false;
            }

            return true;
        }
    }

    public class XDevFIdUtil
    {
        public static string ToStringFId(IList<byte> fidList)
        {
            var sb = new StringBuilder();
            foreach (var item in fidList)
            {
                sb.Append($"{item:X2}-");
            }
            // Drops the trailing dash after the last byte. fidList must hold at least one byte:
            // for an empty list the start index would be -1 and Remove throws.
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        public static IList<byte> ToArrayFId(string fid)
        {
            // Segments are parsed as base 16, so lower-case input such as "ae-43" works too; a
            // null string, or a segment that is not a hex byte, makes this throw.
            string[] fidItems = fid.Split('-');
            List<byte> lstFid = new List<byte>();
            foreach (var fidItem in fidItems)
            {
                lstFid.Add(Convert.ToByte(fidItem, 16));
            }
            return lstFid;
        }
    }
}
