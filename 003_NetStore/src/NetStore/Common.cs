/*
 * Defines the data shapes shared by the store service: signed request bodies, response envelopes,
 * and table rows with their CREATE TABLE text. Request types implement ISignable, which exposes an
 * ordinally sorted list of property names that the signing helpers hash in that order; sign
 * carries the result. Payment data comes from platform notifications and statement lines into
 * Bill, which has one row per payment or refund keyed by payNo and payRefundNo. Trade.Update folds
 * those bills into one row per payment and reads the product fields out of the dot-separated
 * attach value. Product, Bill, Trade, Treaty and SysAccess each carry a CREATE TABLE statement
 * whose primary key mirrors the key the type builds or holds.
 */
using CsBase;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace NetStore
{
    /// <summary>
    /// Contract between the request and notification types and the signing extensions: SignKeys
    /// names the properties covered by the signature, and sign holds the computed value.
    /// </summary>
    public interface ISignable
    {
        /// <summary>
        /// Must return names exactly as they appear as keys in the object's JSON form, in the order
        /// they are to be hashed; every implementation here sorts them ordinally once, in its
        /// static constructor.
        /// </summary>
        string[] SignKeys();
        /// <summary>
        /// No SignKeys array here includes sign, so a previous value never affects recomputing the
        /// signature.
        /// </summary>
        string sign { get; set; }
    }

    /// <summary>
    /// 语法：XQry={"sql":"update users set pwd=?,file=? where id=?","pwd":"789","file":1001, "id":101 } API测试中本地键值不能包含大写字母
    /// </summary>
    public class XQry : ISignable
    {
        /// <summary>
        /// Names hashed for the signature, sorted with string.CompareOrdinal because the signer
        /// appends them in array order; with a single entry the sort changes nothing.
        /// </summary>
        public static string[] Keys;
        static XQry() { Keys = new string[] { "SqlQry" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string sign { get; set; } = "TEST";
        public string SqlQry { get; set; }
    }
    /// <summary>
    /// Untyped response envelope in which data is an array of arbitrary objects.
    /// </summary>
    public class XRsp
    {
        public int code { get; set; }
        public object[] data { get; set; }
        public string msg { get; set; }
    }
    /// <summary>
    /// Same envelope, with data typed as T[].
    /// </summary>
    public class XRsp<T>
    {
        public int code { get; set; }
        public T[] data { get; set; }
        public string msg { get; set; }
    }

    public class DownProduct : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Only Names is covered by the signature.
        /// </summary>
        static DownProduct() { Keys = new string[] { "Names" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string sign { get; set; } = "TEST";
        // ? 商品名称
        public string Names { get; set; }
    }
    public class Pay : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// The ordinal sort turns {PayID, Money} into {Money, PayID}, so the signed text reads
        /// Money=...&amp;PayID=...&amp;key=...; Desc is sent outside the signature.
        /// </summary>
        static Pay() { Keys = new string[] { "PayID", "Money" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string sign { get; set; } = "TEST";
        /// <summary> 商店交易单号  </summary>
        public string PayID { get; set; }
        public string Money { get; set; }
        public string Desc { get; set; }
    }
    public class Refund : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Sorted to Money, PayID, RefundID; Desc travels unsigned.
        /// </summary>
        static Refund() { Keys = new string[] { "RefundID", "PayID", "Money" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string sign { get; set; } = "TEST";
        /// <summary> 对账单编号，如原类型为Pay，则为payRefundNo，类型为Refund，则为refundNo </summary>
        public string RefundID { get; set; }
        /// <summary> 商家交易单号（原需）  </summary>
        public string PayID { get; set; }
        public string Money { get; set; }
        public string Desc { get; set; }
    }
    public class DownBill : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Only Date is signed, so EndDate is sent but not covered.
        /// </summary>
        static DownBill() { Keys = new string[] { "Date" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string sign { get; set; } = "TEST";
        public string Date { get; set; }
        /// <summary> 查询所有时：需为一样的值 </summary>
        public string EndDate { get; set; }
    }
    public class Bind : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Sorted ordinally to Devices, Name, Tag; IDS is not part of the signature.
        /// </summary>
        static Bind() { Keys = new string[] { "Tag", "Name", "Devices" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string sign { get; set; } = "TEST";
        public string Tag { get; set; }
        public string IDS { get; set; }
        public string Devices { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Sellable offer identified by name, lifetime and device count; the Display and DisplayName
    /// attributes supply the captions shown when the type is bound to UI.
    /// </summary>
    public class Product
    {
        [Display(Name = "名称")]
        [DisplayName("名称")]
        public string Name { get; set; }

        [Display(Name = "期限")]
        [DisplayName("期限")]
        [Description("可用时长")]
        public string Life { get; set; }

        [Display(Name = "设备数")]
        [DisplayName("设备数")]
        [Description("指定可运行在多少个磁盘上")]
        public string DeviceCount { get; set; }

        [Display(Name = "价格")]
        [DisplayName("价格")]
        public string Price { get; set; }

        /// <summary>
        /// Kept out of JSON and hidden from property grids; it is not stored either, since the
        /// table has no column for it.
        /// </summary>
        [JsonIgnore]
        [Browsable(false)]   // 隐藏属性
        public string PayQrUrl { get; set; }
        [JsonIgnore]
        [Browsable(false)]   // 隐藏属性
        public string TbKey => $"{Name}.{Life}.{DeviceCount}";

        /// <summary>
        /// Appends Price to TbKey, so the example above with Price "10" prints "admin.30.3.10".
        /// </summary>
        public override string ToString() => TbKey + "." + Price;

        /// <summary>
        /// IF NOT EXISTS lets the statement run repeatedly without error; all columns are text, so
        /// Life, DeviceCount and Price compare as strings in SQL.
        /// </summary>
        public static string Sql_CREATE_TABLE => $@"
            CREATE TABLE IF NOT EXISTS Product (
            Name            NVARCHAR(255) NULL,
            Life            NVARCHAR(255) NULL,
            DeviceCount     NVARCHAR(255) NULL,
            Price           NVARCHAR(255) NULL,
            PRIMARY KEY (Name,Life,DeviceCount)
            )
            ";
    }

    /// <summary>
    /// 整合YunGouOS订单表，退款票据表,WX对账单表
    /// </summary>
    public class Bill
    {
        /// <summary>
        /// Identifier fields default to "0" and text fields to "", so a field that a constructor
        /// leaves alone still holds a non-null value; this matters for TbKey and the composite
        /// primary key.
        /// </summary>
        public string orderNo { get; set; } = "0"; // YunGouOS订单号    云构
        public string outTradeNo { get; set; } = "0"; // 商户订单号
        public string payNo { get; set; } = "0"; // 支付流水号
        public string attach { get; set; } = ""; // 附加数据，admin.Life 或 TreatyID对应的附加数据
        public string money { get; set; } = "0"; // 订单金额
        public string payStatus { get; set; } = ""; // 支付状态，SUCCESS标识交易成功，REFUND标识转入退款,转入时为空
        public string refundNo { get; set; } = "0"; // 微信支付单退款单号，对应交易编号
        public string outTradeRefundNo { get; set; } = "0"; // 退款单号 商户请求传入
        public string payRefundNo { get; set; } = "0"; // YunGouOS 退款流水号
        public string desc { get; set; } = ""; // 退款原因
        public string refundMoney { get; set; } = "0"; // 退款金额
        public string refundStatus { get; set; } = ""; // 退款状态，SUCCESS标识退款成功
        public string date { get; set; } = ""; // 交易时间，时间戳
        public Bill() { }
        /// <summary>
        /// Builds the payment row from a payment notification; the refund fields keep their
        /// defaults, so TbKey becomes payNo + ".0", e.g. "P1.0".
        /// </summary>
        public Bill(YunGouOS.NativePayNotify pay)
        {
            orderNo = pay.orderNo;
            outTradeNo = pay.outTradeNo;
            payNo = pay.payNo;
            attach = pay.attach;
            money = pay.money;
            // The notification carries code as a string, and only "1" marks the payment as
            // SUCCESS; any other value leaves payStatus empty.
            payStatus = (pay.code == "1") ? "SUCCESS" : "";
            date = pay.time;
        }
        /// <summary>
        /// Builds a refund row from a refund notification; attach and money keep their defaults,
        /// and payRefundNo fills the second key part, so the refund gets its own row beside the
        /// payment row with the same payNo.
        /// </summary>
        public Bill(YunGouOS.RefundOrderNotify refund)
        {
            orderNo = refund.orderNo;
            outTradeNo = refund.outTradeNo;
            payNo = refund.payNo;
            refundNo = refund.refundNo;
            outTradeRefundNo = refund.outTradeRefundNo;
            payRefundNo = refund.payRefundNo;
            desc = refund.desc;
            refundMoney = refund.refundMoney;
            refundStatus = (refund.code == 1) ? "SUCCESS" : "";
            date = refund.refundTime;
        }
        /// <summary>
        /// Copies a statement line field by field; outTradeRefundNo and desc have no counterpart on
        /// the statement line and keep their defaults.
        /// </summary>
        public Bill(YunGouOS.WXBill bill)
        {
            orderNo = bill.orderNo;
            outTradeNo = bill.outTradeNo;
            payNo = bill.payNo;
            attach = bill.attach;
            money = bill.money;
            payStatus = bill.payStatus;
            refundNo = bill.refundNo;
            payRefundNo = bill.payRefundNo;
            refundMoney = bill.refundMoney;
            refundStatus = bill.refundStatus;
            date = bill.date;
        }
        /// <summary>
        /// Same string as the Bill table's primary key (payNo, payRefundNo) and as WXBill.TbKey, so
        /// rows from notifications and from statements can be matched on it.
        /// </summary>
        [JsonIgnore]
        public string TbKey => payNo + "." + payRefundNo;
        /// <summary>
        /// Every amount and time is stored as text exactly as received, with payNo and payRefundNo
        /// as the composite key.
        /// </summary>
        public static string Sql_CREATE_TABLE => $@"
            CREATE TABLE IF NOT EXISTS Bill (
            orderNo                   NVARCHAR(255) NULL,
            outTradeNo                NVARCHAR(255) NULL,
            payNo                     NVARCHAR(255) NULL,
            attach                    NVARCHAR(255) NULL,
            money                     NVARCHAR(255) NULL,
            payStatus                 NVARCHAR(255) NULL,
            refundNo                  NVARCHAR(255) NULL,
            outTradeRefundNo          NVARCHAR(255) NULL,
            payRefundNo               NVARCHAR(255) NULL,
            desc                      NVARCHAR(255) NULL,
            refundMoney               NVARCHAR(255) NULL,
            refundStatus              NVARCHAR(255) NULL,
            date                      NVARCHAR(255) NULL,
            PRIMARY KEY (payNo,payRefundNo)
            )
            ";
    }
    /// <summary>
    /// Stored in Trade.State by name through ToString(), so the column holds "Pay" or "Refund"
    /// rather than 0 or 1.
    /// </summary>
    public enum TState { Pay = 0, Refund }
    /// <summary>
    /// 这是一个合约的交易记录，多个Bill应对一个Trade
    /// </summary>
    public class Trade
    {
        /// <summary>
        /// The IDs default to "0"; Update overwrites them from the first bill it receives.
        /// </summary>
        public string orderNo { get; set; } = "0";
        public string outTradeNo { get; set; } = "0";
        public string payNo { get; set; } = "0";
        /// <summary>
        /// Folds one Bill into this trade. A null State marks a trade that has not seen a bill yet,
        /// and only then are the IDs and product fields copied, so later bills cannot change them.
        /// A successful refund sets State to Refund and returns before PayTime is touched. Any
        /// other bill sets PayTime from the bill's date and State to Pay, so a non-refund bill
        /// applied after a refund turns State back to Pay; the order of calls therefore matters.
        /// </summary>
        public void Update(Bill storeBill)
        {
            if (this.State == null)
            {
                this.orderNo = storeBill.orderNo;
                this.outTradeNo = storeBill.outTradeNo;
                this.payNo = storeBill.payNo;
                if (storeBill.attach != null)
                {
                    // Split always yields at least one element, so Name is set whenever attach is
                    // non-null. For example, "admin.30.3" gives Name "admin", Life "30" and
                    // DeviceCount "3", "admin" sets only Name, and an empty attach sets Name to
                    // "".
                    var att = storeBill.attach.Split('.');
                    if (att.Length > 0) Name = att[0];
                    if (att.Length > 1) Life = att[1];
                    if (att.Length > 2) DeviceCount = att[2];
                }
            }
            if(storeBill.refundStatus == "SUCCESS") { State = TState.Refund.ToString(); return; }
            PayTime = storeBill.date;
            State = TState.Pay.ToString();
        }
        /// <summary> 对应Product Name </summary>
        public string Name { get; set; }
        /// <summary> 对应Product Life </summary>
        public string Life { get; set; }
        /// <summary>  对应Product DeviceCount </summary>
        public string DeviceCount { get; set; }
        /// <summary> 支付时间 </summary>
        public string PayTime { get; set; }
        /// <summary> 退费情况：退款Refund , 激活Active  </summary>
        public string State { get; set; }
        /// <summary>  激活时间 </summary>
        public string ActiveTime { get; set; }
        /// <summary>  设备信息JSON </summary>
        public string Devices { get; set; }
        /// <summary>
        /// Compares the string against the enum name, so a State of null or "Pay" reads as false.
        /// </summary>
        [JsonIgnore]
        public bool IsRefund => State == TState.Refund.ToString();
        /// <summary>
        /// payNo is the only key, so each payment maps to one Trade row, while its Bill rows share
        /// that payNo in their own table.
        /// </summary>
        public static string Sql_CREATE_TABLE => $@"
            CREATE TABLE IF NOT EXISTS Trade (
            orderNo         NVARCHAR(255) Not NULL,
            outTradeNo      NVARCHAR(255) Not NULL,
            payNo           NVARCHAR(255) Not NULL,
            Name            NVARCHAR(255) NULL,
            Life            NVARCHAR(255) NULL,
            DeviceCount     NVARCHAR(255) NULL,
            PayTime         NVARCHAR(255) NULL,
            State           NVARCHAR(255) NULL,
            ActiveTime      NVARCHAR(255) NULL,
            Devices         TEXT NULL,
            PRIMARY KEY (payNo)
            )
            ";
    }

    /// <summary>
    /// 服务程序应用场景
    /// </summary>
    public class Treaty
    {
        /// <summary>
        /// Each new instance gets a unique ID made of "Treaty-" followed by a fresh GUID.
        /// </summary>
        public string ID { get; set; } = $"{nameof(Treaty)}-{Guid.NewGuid()}";
        public string Name { get; set; }
        public int DayCount { get; set; }
        public int DeviceCount { get; set; }
        public string BegTime { get; set; }
        public string ActiveTime { get; set; }
        public string Devices { get; set; }
        /// <summary>
        /// Starts at 1 and is stored in an INT column.
        /// </summary>
        public int Valid { get; set; } = 1;
        public string Rem { get; set; }
        public static string Sql_CREATE_TABLE => $@"
            CREATE TABLE IF NOT EXISTS Treaty (
            ID              TEXT Not NULL,
            Name            TEXT,
            DayCount        INT,
            DeviceCount     INT,
            BegTime         TEXT NULL,
            ActiveTime      TEXT NULL,
            Devices         TEXT NULL,
            Rem             TEXT NULL,
            Valid           INT,
            PRIMARY KEY (ID)
            )
            ";
    }
    // 服务程序获取设备使用记录
    public class TreatyApply : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Sorted ordinally to Count, DayCount, DeviceCount, Rem ("DayCount" precedes "DeviceCount"
        /// because 'a' &lt; 'e'). The ints sign as their digits, e.g.
        /// "Count=1&amp;DayCount=30&amp;DeviceCount=3&amp;"; Rem defaults to "" and is then skipped
        /// by the signer. Name and SP are not signed.
        /// </summary>
        static TreatyApply() { Keys = new string[] { "Count", "DayCount", "DeviceCount", "Rem" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string Name { get; set; }
        /// <summary> 申请数量，默认1 </summary>
        public int Count { get; set; } = 1;
        /// <summary> 申请天数，默认30 </summary>
        public int DayCount { get; set; } = 30;
        /// <summary> 申请设备数量，默认3 </summary>
        public int DeviceCount { get; set; } = 3;
        /// <summary> 申请备注信息 </summary>
        public string Rem { get; set; } = "";
        public string sign { get; set; } = "TEST";
        /// <summary> 加密设备ID，使用本变量输出时将加密，接收时仍然为字符串，使用MachineID()方法获取设备唯一序列码 </summary>
        public string SP { get; set; } = "";
    }

    /// <summary>
    /// The table is keyed on SoftName and Device, so one row exists per software and device pair;
    /// DayCount defaults to 7.
    /// </summary>
    public class SysAccess
    {
        public string SoftName { get; set; }
        public string Device { get; set; }
        public int DayCount { get; set; } = 7;
        public string FirstTime { get; set; }
        public string LastTime { get; set; }
        public static string Sql_CREATE_TABLE => $@"
            CREATE TABLE IF NOT EXISTS SysAccess (
            SoftName        TEXT Not NULL,            
            Device          TEXT Not NULL,
            DayCount        INT,
            FirstTime       TEXT,
            LastTime        TEXT,
            PRIMARY KEY (SoftName,Device)
            )
            ";
    }
}
