/*
 * Checks that NativePay.Sign fills sign and also returns it in the JSON, and that Verify accepts
 * only the same key over the same signed fields. Then Bill is built from a payment notify, a
 * refund notify and a statement row, and Trade.Update folds them into one trade's state in turn.
 */
using NetStore;
using YunGouOS;
using Xunit;

public class NetStoreTest
{
    [Fact]
    public void SignSetsTheMd5OfTheSortedKeysAndVerifyRefusesAChange()
    {
        var pay = new NativePay { body = "b", mch_id = "m", out_trade_no = "1", total_fee = "0.01", attach = "not signed" };
        var json = pay.Sign("k");
        Assert.Equal("6170EE2410B05F1FFFF35971D269D552", pay.sign);
        Assert.Equal(pay.sign, (string)json["sign"]!);
        // Verify recomputes the signature, so a different key fails.
        Assert.True(pay.Verify("k"));
        Assert.False(pay.Verify("other key"));
        // attach is left out of the signed text, so changing it keeps Verify true; changing
        // total_fee breaks it.
        pay.attach = "still not signed";
        Assert.True(pay.Verify("k"));
        pay.total_fee = "0.02";
        Assert.False(pay.Verify("k"));
        // A sign key without a value is left out of the signed text.
        Assert.Equal("689C420C2FC4620EEE9CFFD470F339F7", (string)new NativePay { mch_id = "m", out_trade_no = "1", total_fee = "0.01" }.Sign("k")["sign"]!);
    }

    [Fact]
    public void BillsFromNotifiesAndStatementsUpdateTheTrade()
    {
        // attach splits on dots into Name, Life and DeviceCount on Update; TbKey joins payNo with
        // the refund number, "0" for a payment.
        var pay = new Bill(new NativePayNotify { code = "1", orderNo = "o", outTradeNo = "t", payNo = "p", attach = "admin.30.2", money = "9.9", time = "2026-01-02" });
        Assert.Equal(("SUCCESS", "p.0", "9.9"), (pay.payStatus, pay.TbKey, pay.money));
        // A notify whose code is not "1" leaves payStatus empty.
        Assert.Equal("", new Bill(new NativePayNotify { code = "0" }).payStatus);
        var refund = new Bill(new RefundOrderNotify { code = 1, payNo = "p", payRefundNo = "r", refundMoney = "9.9", refundTime = "2026-01-03" });
        Assert.Equal(("SUCCESS", "p.r", "2026-01-03"), (refund.refundStatus, refund.TbKey, refund.date));
        var statement = new Bill(new WXBill { payNo = "q", payRefundNo = "0", payStatus = "SUCCESS", attach = "pro.365.1", date = "2026-02-01" });
        Assert.Equal(("SUCCESS", "q.0", "pro.365.1"), (statement.payStatus, statement.TbKey, statement.attach));

        var trade = new Trade();
        trade.Update(pay);
        Assert.Equal(("o", "t", "p", "admin", "30", "2"), (trade.orderNo, trade.outTradeNo, trade.payNo, trade.Name, trade.Life, trade.DeviceCount));
        Assert.Equal(("Pay", "2026-01-02", false), (trade.State, trade.PayTime, trade.IsRefund));
        // The statement takes PayTime from its date but leaves payNo and Name, so its own attach
        // is not used for them.
        trade.Update(statement);
        Assert.Equal(("p", "admin", "2026-02-01"), (trade.payNo, trade.Name, trade.PayTime));
        // The refund switches State to Refund and sets IsRefund but leaves PayTime unchanged.
        trade.Update(refund);
        Assert.Equal(("Refund", true, "2026-02-01"), (trade.State, trade.IsRefund, trade.PayTime));
    }
}
