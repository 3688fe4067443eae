/*
 * Describes the request, response and callback shapes of the YunGouOS payment platform, together
 * with the MD5 signing used with them. Outgoing requests (native payment order, refund, statement
 * download) and incoming notifications implement ISignable. YunGouOSEx.Sign turns a request into a
 * JsonObject and writes the signature into both the object and the JSON; Verify recomputes the
 * signature for a received notification and compares. The signature covers only the properties
 * named in each type's ordinally sorted Keys array, taken in that order, skipping empty values and
 * ending with the merchant key. Notification and statement-line types also carry CREATE TABLE text
 * keyed on the payment or refund number.
 */
using CsBase;
using NetStore;
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text;

namespace YunGouOS
{
    public class DownLoadBill : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Only mch_id and date are signed, sorted to date then mch_id, so end_date and device_info
        /// travel unsigned; sign has no default and stays null until Sign fills it.
        /// </summary>
        static DownLoadBill() { Keys = new string[] { "mch_id", "date" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string mch_id { get; set; }  //     字符(uint64)	是	商户ID
        public string date { get; set; }    //     字符	        是	对账账单日期	就是对账单的交易日期。格式示例： 2024-05-14
        public string end_date { get; set; }//     字符	        否	截止日期，如果不填，则默认为当前日期的前一天，比如当前是2024年05月15日，不填则为2024年05月14日。
        public string device_info { get; set; }//  字符	        否	设备号
        public string sign { get; set; }    // 	字符	        是	签名
    }
    public class DownLoadBillRsp
    {
        public int code { get; set; }   //          是	响应状态码1正常	TINYINT
        public Data data { get; set; }
        public string msg { get; set; } //           是	响应成功时固定为success，否则返回报错信息	VARCHAR(200)

        /// <summary>
        /// Nested type, so DownLoadBillRsp.Data is distinct from RefundOrderRsp.Data.
        /// </summary>
        public class Data
        {
            public WXBill[] list { get; set; }  //   数组[WXBill]列表
            public Total total { get; set; }    //   合计数据
            public string url { get; set; }     //   账单文件地址
        }
    }
    /// <summary>
    /// 获取对账单信息明细
    /// </summary>
    public class WXBill
    {
        /// <summary>
        /// All amounts arrive as strings and nothing here parses them; the Bill constructor copies
        /// a subset of these fields unchanged.
        /// </summary>
        public string applyRefundMoney { get; set; }    //   字符(Number(10,2))	申请退款金额
        public string attach { get; set; }  //eg:admin.1.0  //字符(String(100))	附加数据，trade_no对应的附加数据
        public string billMoney { get; set; }   //    字符(Number(10,2))	账单金额
        public string body { get; set; }    //            字符(String(255))	商品描述，显示在支付源的商品名称
        public string currency { get; set; } //            字符(String(16))	支付币种
        public string date { get; set; }  //        字符(Datetime)	交易时间，时间戳
        public string deviceInfo { get; set; } //            字符(String(64))	统一下单时传入的设备IP，若未传入则不显示
        public string envelopeAmount { get; set; } //    字符(Number)	代金券金额
        public string mchId { get; set; } //                字符(Number(20))	商户无线支付的商户ID，商户发起退款请求的商户号
        public string money { get; set; } //                字符(Number(10,2))	订单金额
        public string openId { get; set; }    //            字符(String(128))	支付用户openid，若支付时传入，则返回
        public string orderNo { get; set; } //            字符(String(128))	对应支付单的订单编号
        public string outTradeNo { get; set; } //            字符(Number(20))	对应订单请求商户传入的原始交易号，可用于查询商户自身系统订单交易记录
        public string payBank { get; set; } //               字符(String(32))	付款银行
        public string payNo { get; set; } //                字符(Number)	微信支付单号，对应交易编号
        public string payRefundNo { get; set; } //            字符(Number)	微信支付单退款单号，对应交易编号
        public string payStatus { get; set; } //            字符(String(20))	交易状态，SUCCESS标识交易成功，REFUND标识转入退款
        public string payType { get; set; } //            字符(String(16))	支付类型，包含(微信JSAPI支付WECHAT_JSAPI，微信JSAPI支付WECHAT_NATIVE，支付宝JSAPI支付
        // ALIPAY_JSAPI，支付宝NATIVE支付ALIPAY_NATIVE)
        public string poundage { get; set; } //            字符(Number(10,2))	手续费
        public string rate { get; set; } //            字符(Number(5,2))	费率，支付单查询时返回
        public string refundEnvelopeAmount { get; set; } //            字符(Number(10,2))	退款代金券的金额
        public string refundMoney { get; set; } //            字符(Number(10,2))	退款金额
        public string refundNo { get; set; } //            字符(Number)	对应系统交易编号
        public string refundStatus { get; set; } //            字符(String(20))	退款状态，SUCCESS标识退款成功
        public string refundType { get; set; } //            字符(String(64))	退款渠道

        /// <summary>
        /// Same payNo.payRefundNo shape as Bill.TbKey and as this table's composite key.
        /// </summary>
        [JsonIgnore]
        public string TbKey => payNo + "." + payRefundNo;
        /// <summary>
        /// The columns mirror every property one to one; because of the composite key, two lines
        /// with the same payNo and payRefundNo share one row.
        /// </summary>
        public static string Sql_CREATE_TABLE => $@"
            CREATE TABLE IF NOT EXISTS WXBill (
            applyRefundMoney	    NVARCHAR(255) NULL,
            attach	                NVARCHAR(255) NULL,
            billMoney	            NVARCHAR(255) NULL,
            body	                NVARCHAR(255) NULL,
            currency	            NVARCHAR(255) NULL,
            date	                NVARCHAR(255) NULL,
            deviceInfo	            NVARCHAR(255) NULL,
            envelopeAmount	        NVARCHAR(255) NULL,
            mchId	                NVARCHAR(255) NULL,
            money	                NVARCHAR(255) NULL,
            openId	                NVARCHAR(255) NULL,
            orderNo	                NVARCHAR(255) NULL,
            outTradeNo	            NVARCHAR(255) NULL,
            payBank	                NVARCHAR(255) NULL,
            payNo	                NVARCHAR(255) NULL,
            payRefundNo	            NVARCHAR(255) NULL,
            payStatus	            NVARCHAR(255) NULL,
            payType	                NVARCHAR(255) NULL,
            poundage	            NVARCHAR(255) NULL,
            rate	                NVARCHAR(255) NULL,
            refundEnvelopeAmount	NVARCHAR(255) NULL,
            refundMoney	            NVARCHAR(255) NULL,
            refundNo	            NVARCHAR(255) NULL,
            refundStatus	        NVARCHAR(255) NULL,
            refundType	            NVARCHAR(255) NULL,
            PRIMARY KEY (payNo,payRefundNo)
            )
            ";
        /// <summary>
        /// Exact, case-sensitive match on "SUCCESS"; null or any other status gives false.
        /// </summary>
        public bool RefundOK()
        {
            return refundStatus == "SUCCESS";
        }
        /// <summary>
        /// Applies the same exact-match rule to payStatus, so a status of "REFUND" returns false.
        /// </summary>
        public bool PayOK()
        {
            return payStatus == "SUCCESS";
        }
    }
    /// <summary>
    /// 对账单财务流水（合计）[Total]
    /// </summary>
    public class Total
    {
        /// <summary>
        /// Typed as decimal, unlike the string amounts on WXBill lines.
        /// </summary>
        public decimal billMoney { get; set; } //            number(10,2)	交易账单交易总额
        public decimal orderMoney { get; set; } //            number(10,2)	用户实际支付总金额（扣除手续费）
        public decimal poundage { get; set; } //            number(10,2)	总手续费
        public decimal refundMoney { get; set; } //            number(10,2)	退款总金额
    }
    /// <summary>
    /// 对账单下载接口2
    /// </summary>
    public class GetWxBillInfo : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Same signed keys as DownLoadBill: date, then mch_id, after the ordinal sort.
        /// </summary>
        static GetWxBillInfo() { Keys = new string[] { "mch_id", "date" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        /// <summary>商户ID</summary>
        public string mch_id { get; set; }
        /// <summary>账单日期yyyy-MM-dd格式</summary>
        public string date { get; set; }
        /// <summary>
        /// Null until Sign fills it, since this type sets no default.
        /// </summary>
        public string sign { get; set; }
    }
    /// <summary>
    /// 获取对账单下载信息
    /// </summary>
    public class GetWxBillInfoRsp
    {
        public int code { get; set; }   // 是	响应状态码1正常	TINYINT
        public WxBillInfoData data { get; set; }
        public string msg { get; set; } // 是	响应成功时固定为success，否则返回报错信息	VARCHAR(200)
    }
    /// <summary>
    /// Status record for one statement; every field is kept as text, including the numeric status
    /// code.
    /// </summary>
    public class WxBillInfoData
    {
        public string addTime { get; set; }   //            字符(Datetime)	订单生成时间
        public string date { get; set; }   //            字符(Datetime)	对账单日期
        public string mchId { get; set; }   //            字符(Number)	商户ID
        public string money { get; set; }   //            字符(Number(10,2))	交易金额
        public string refundTime { get; set; }   //            字符(Datetime)	退款时间
        public string successTime { get; set; }   //            字符(Datetime)	交易成功时间
        public string wxBillFaildReason { get; set; }   //            字符(String(255))	处理失败原因       
        public string wxBillNo { get; set; }   //            字符(Number)	账单id
        public string wxBillStatus { get; set; }   //            字符(Number)	账单处理状态码
        public string wxBillStatusText { get; set; }   //            字符(Number)	账单处理状态描述
    }

    /// <summary>
    /// 原生支付下单
    /// </summary>
    public class NativePay : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// The ordinal sort gives body, mch_id, out_trade_no, total_fee, so the signed text is
        /// body=...&amp;mch_id=...&amp;out_trade_no=...&amp;total_fee=...&amp;key=.... An empty
        /// body drops out of both the text and the signature, and every other field, including
        /// biz_params, is sent unsigned.
        /// </summary>
        static NativePay() { Keys = new string[] { "out_trade_no", "total_fee", "mch_id", "body" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string out_trade_no { get; set; }
        public string total_fee { get; set; }
        public string mch_id { get; set; }
        public string body { get; set; }    //      否	商品描述	VARCHAR(248)
        public string type { get; set; }    //      否	指定支付方式	VARCHAR(10)
        public string app_id { get; set; }  //      否	指定微信支付公众号或移动应用的appid	CHAR(18)
        public string attach { get; set; }  //      否	附加数据 使用Path.Join(admin,TreatyID)	VARCHAR(127)
        public string notify_url { get; set; }   //      否	异步通知url	VARCHAR(512)
        public string return_url { get; set; }  //      否	同步通知url	VARCHAR(512)
        public string auto { get; set; }    //      否	是否使用YunGouOS商户号自动路由， 自动路由开启即越过商户号指定，由系统进行任意满足的商户号支付，可极大提高收款成功率，统一使用YunGouOS商户号成功收款	TINYINT
        public string auto_node { get; set; }    //      否	自动路由节点池，当auto参数为1时生效多组账户定义逗号分割，开启此节点可指定路由范围，留空则不启用此功能	VARCHAR(36)
        public string config_no { get; set; }    //      否	自动路由分账	字符(Number)	VARCHAR(36)
        public BIZParams biz_params { get; set; } //        参数集，相关请求的额外参数都放入此json,包括
        public class BIZParams
        {
            public string device_info { get; set; }    //  字符(String(32))	设备号
        }
        public string sign { get; set; }    //      是	签名	VARCHAR(128)        
    }
    /// <summary>
    /// 订单下单接口的响应
    /// </summary>
    public class NativePayRsp
    {
        public int code { get; set; }   //      是	响应状态码1正常	TINYINT
        public string data { get; set; }    //二维码地址base64   	是	下单成功返回支付收款码,跳转地址，解码后为跳转地址,需要进行base64解码，解码后使用二维码归来进行扫码可跳转，跳转地址仅限有效期跳转，不可持久使用
        public string msg { get; set; }     //    	    是	响应成功时固定为success，否则返回报错信息	VARCHAR(200)
    }
    /// <summary>
    /// 原生URL收银异步通知响应
    /// </summary>
    public class NativePayNotify : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Sorted to code, mchId, money, orderNo, outTradeNo, payNo ("mchId" comes before "money"
        /// because 'c' &lt; 'o'); payChannel, time, attach, openId and payBank are received but not
        /// covered by Verify.
        /// </summary>
        static NativePayNotify() { Keys = new string[] { "code", "orderNo", "outTradeNo", "payNo", "money", "mchId" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;

        /// <summary>
        /// payNo alone is the key, so repeated notifications for the same payment map to the same
        /// row; sign is stored alongside the fields.
        /// </summary>
        public static string Sql_CREATE_TABLE => $@"
            CREATE TABLE IF NOT EXISTS NativePayNotify (
            code        NVARCHAR(255) NULL,
            orderNo     NVARCHAR(255) NULL,
            outTradeNo  NVARCHAR(255) NULL,
            payNo       NVARCHAR(255) PRIMARY KEY,
            money       NVARCHAR(255) NULL,
            mchId       NVARCHAR(255) NULL,
            payChannel  NVARCHAR(255) NULL,
            time        NVARCHAR(255) NULL,
            attach      NVARCHAR(255) NULL,
            openId      NVARCHAR(255) NULL,
            payBank     NVARCHAR(255) NULL,
            sign        NVARCHAR(255) NULL
            )
            ";

        /// <summary>
        /// Verify compares the recomputed value with this property, read back through the JSON
        /// form.
        /// </summary>
        public string sign { get; set; } = "TEST";
        /// <summary>
        /// A string here, whereas RefundOrderNotify.code is an int; the Bill constructor compares
        /// it with "1".
        /// </summary>
        public string code { get; set; }       //  int         VARCHAR(8)	响应状态码，1正常	TINYINT
        public string orderNo { get; set; }//	字符(Not NULL)	VARCHAR(64)	平台订单号
        public string outTradeNo { get; set; }//	字符(Not NULL)	VARCHAR(64)	请求的商户系统订单号
        public string payNo { get; set; }//	字符(Not NULL)	VARCHAR	平台的微信支付单号，对应支付流水号
        public string money { get; set; }
        public string mchId { get; set; }
        public string payChannel { get; set; }
        public string time { get; set; }
        public string attach { get; set; }//	字符		VARCHAR 附加数据，Path.Join(ProdName,Life,DeviceCount)
        public string openId { get; set; }//	字符		VARCHAR	支付用户
        public string payBank { get; set; }//	字符		VARCHAR	支付银行信息
    }
    /// <summary>
    /// 原生刷卡退款-申请退款
    /// </summary>
    public class RefundOrder : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Sorted to mch_id, money, out_trade_no; out_trade_refund_no, refund_desc and notify_url
        /// are sent unsigned.
        /// </summary>
        static RefundOrder() { Keys = new string[] { "out_trade_no", "mch_id", "money" }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string out_trade_no { get; set; }    //商户订单号，与系统订单号必填一个	VARCHAR(35)
        public string mch_id { get; set; }          //	是	商户号 VARCHAR(20)
        public string money { get; set; }           //	是	已退款金额，微信单位为分，支付宝为元
        public string out_trade_refund_no { get; set; } // 否	商户退款单号，如不填写则系统自动生成 VARCHAR(35)
        public string refund_desc { get; set; }     //      否	退款原因 VARCHAR(30)
        public string notify_url { get; set; }      //	否	异步通知url VARCHAR(200)
        public string sign { get; set; }            //	是	签名 VARCHAR(128)
    }
    /// <summary>
    /// 申请退款的响应
    /// </summary>
    public class RefundOrderRsp
    {
        public int code { get; set; }   //      是	响应状态码1正常	TINYINT
        public Data data { get; set; }
        public string msg { get; set; }//        是	响应成功时固定为success，否则返回报错信息	VARCHAR(200)

        /// <summary>
        /// Amounts are strings, while refundStatus is an int status code.
        /// </summary>
        public class Data
        {
            public string apiRefundTime { get; set; }//        VARCHAR	退款请求时间
            public string orderMoney { get; set; }//        int	订单金额，分
            public string orderNo { get; set; }//        VARCHAR	YunGouOS订单号
            public string outTradeNo { get; set; }//        VARCHAR	商户订单号
            public string outTradeRefundNo { get; set; }//        VARCHAR	商户发起退款的退款单号
            public string payNo { get; set; }//        VARCHAR	三方退款单号，三方返回传入的退款单号（如传入）
            public string payRefundNo { get; set; }//        VARCHAR	支付平台退款单号，根据不同三方可能是退款流水号、退款id
            public string refundDesc { get; set; }//        VARCHAR	退款备注
            public string refundMchId { get; set; }//        VARCHAR	商户号
            public string refundMoney { get; set; } //        int	退款金额，分
            public string refundNo { get; set; }//        VARCHAR	YunGouOS退款单号
            public string refundPayName { get; set; }//        VARCHAR	支付渠道wechat、alipay、unionpay
            public int refundStatus { get; set; }//        TINYINT	退款状态33已申请退款 34退款中 35退款成功 36退款失败 37退款关闭
            public string refundTime { get; set; }//        VARCHAR	退款完成时间
        }
    }
    /// <summary>
    /// 原生刷卡退款接收回调的请求
    /// </summary>
    public class RefundOrderNotify : ISignable
    {
        public static string[] Keys;
        /// <summary>
        /// Twelve names, sorted ordinally to applyTime, channel, code, mchId, orderNo, outTradeNo,
        /// payName, payNo, payRefundNo, refundMoney, refundNo, refundTime; outTradeRefundNo and
        /// desc are left out of the signature.
        /// </summary>
        static RefundOrderNotify() { Keys = new string[] { "code", "refundNo", "orderNo", "outTradeNo", "payNo", "mchId", "payName",
            "refundMoney","channel","refundTime","payRefundNo","applyTime"  }; Array.Sort(Keys, string.CompareOrdinal); }
        public string[] SignKeys() => Keys;
        public string sign { get; set; } = "TEST";

        /// <summary>
        /// An int here, so the signer writes it as plain digits; 35, for example, becomes
        /// "code=35".
        /// </summary>
        public int code { get; set; }//        是	int	响应状态码33已申请退款 34退款中 35退款成功 36退款失败 37退款关闭
        public string refundNo { get; set; }//        是	VARCHAR	退款单号
        public string orderNo { get; set; }//        是	VARCHAR	YunGouOS订单号
        public string outTradeNo { get; set; }//        是	VARCHAR	商户订单号
        public string payNo { get; set; }//        是	VARCHAR	三方支付单号
        public string mchId { get; set; }//        是	VARCHAR	商户号
        public string payName { get; set; }//        VARCHAR	支付渠道名称
        public string refundMoney { get; set; }//        int	退款金额（分）
        public string channel { get; set; }//        VARCHAR	退款支付通道
        public string refundTime { get; set; }//        VARCHAR	退款状态完成时间，yyyy-MM-dd HH:mm:ss
        public string payRefundNo { get; set; }//        VARCHAR	支付通道退款单号
        public string applyTime { get; set; }//        VARCHAR	退款状态变更时间
        public string outTradeRefundNo { get; set; }//        VARCHAR	商户单号，请求退款时输入的商户单号。如果请求退款时没传入镇，则异步返回时为系统生成的单号
        public string desc { get; set; }//        VARCHAR	退款备注
        /// <summary>
        /// payRefundNo is the sole key, giving one row per refund; code is the only INT column.
        /// </summary>
        public static string Sql_CREATE_TABLE => $@"
            CREATE TABLE IF NOT EXISTS RefundOrderNotify (
            code                INT   NULL,
            refundNo            NVARCHAR(255)   NULL,
            orderNo             NVARCHAR(255)   NULL,
            outTradeNo          NVARCHAR(255)   NULL,
            payNo               NVARCHAR(255)   NULL,
            mchId               NVARCHAR(255)   NULL,
            payName             NVARCHAR(255)   NULL,
            refundMoney         NVARCHAR(255)   NULL,
            channel             NVARCHAR(255)   NULL,
            refundTime          NVARCHAR(255)   NULL,
            payRefundNo         NVARCHAR(255)   PRIMARY KEY,
            applyTime           NVARCHAR(255)   NULL,
            outTradeRefundNo    NVARCHAR(255)   NULL,
            desc                NVARCHAR(255)   NULL,
            sign                NVARCHAR(255)   NULL
            )
            ";
    }
    /// <summary>
    /// Signing helpers shared by every ISignable type; the caller passes the merchant key on each
    /// call.
    /// </summary>
    public static class YunGouOSEx
    {
        /// <summary>
        /// Converts the request to a JsonObject, computes the signature from it, writes the result
        /// to both the JSON's "sign" entry and req.sign, and returns the JSON. Because sign is in
        /// no key list, signing twice gives the same value.
        /// </summary>
        public static JsonObject Sign<T>(this T req, string key) where T : ISignable
        { var jso = req.AsJsonObject(); jso["sign"] = req.sign = jso.GetSign(req.SignKeys(), key); return jso; }
        /// <summary>
        /// Recomputes the signature over the same keys from the object's JSON form and compares it
        /// with its sign value by exact, case-sensitive string equality; since GetSign uppercases
        /// its hex, a lowercase signature fails.
        /// </summary>
        public static bool Verify<T>(this T notify, string key) where T : ISignable
        { var jso = notify.AsJsonObject(); return jso.GetSign(notify.SignKeys(), key) == jso["sign"].ToString(); }
        /// <summary>
        /// Walks arrKeys in the given order without sorting, which is why each type sorts its Keys
        /// up front. For each key it reads the JSON value as text (a string yields its content, a
        /// number its digits) and appends key=value&amp; when that text is non-empty. It then
        /// appends key=payKey, hashes the UTF-8 bytes with MD5 and uppercases the hex. For example,
        /// Pay with Money "10", PayID "A1" and key "K" hashes "Money=10&amp;PayID=A1&amp;key=K".
        /// </summary>
        public static string GetSign(this JsonObject jso, string[] arrKeys, string payKey)
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var key in arrKeys)
            { string value = jso[key]?.ToString(); if (!string.IsNullOrEmpty(value)) { stringBuilder.Append(key + "=").Append(value + "&"); } }
            // The merchant key always ends the text, even when no field was appended; in that case
            // the hashed text is just "key=K".
            stringBuilder.Append("key=" + payKey);
            return MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(stringBuilder.ToString())).ToHexString().ToUpper();
        }
    }
}
