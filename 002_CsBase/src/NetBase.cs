/*
 * Provides a TCP request and response channel. XServer listens on IPv4 and IPv6, checks a 32-byte
 * header from each new connection, then loops receiving a NetData request, passing it to the
 * subclass's OnNetReq and sending back the result. XClient keeps one connection, reconnecting and
 * resending its header when the link is down. NetHelp frames every message as the raw bytes of a
 * DataInfo struct (body length and cipher flag) followed by the body, which is UTF-8 JSON,
 * encrypted when a SymmetricAlgorithm is given, so both ends need the same algorithm and key.
 */
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using CommunityToolkit.HighPerformance;
using Cryptography;

namespace CsBase;

public abstract class XServer
{
    protected int Port = 1357;
    /// <summary>
    /// When null, messages are sent unencrypted with the cipher flag clear.
    /// </summary>
    protected SymmetricAlgorithm Alg;
    
    protected abstract NetData OnNetReq(NetData netReq);

    protected abstract void OnMessage(string msg);

    /// <summary>
    /// 监听端口，开启服务
    /// </summary>
    public void Run()
    {
        try
        {
            using var serverV4 = new TcpListener(IPAddress.Any, Port);
            using var serverV6 = new TcpListener(IPAddress.IPv6Any, Port);
            serverV4.Start();
            serverV6.Start();
            OnMessage(serverV4.LocalEndpoint.ToString());
            OnMessage(serverV6.LocalEndpoint.ToString());

            // Each listener keeps one pending accept; when one completes its client goes to a pool
            // task and the accept is re-armed. Run blocks until a SocketException ends the loop.
            var acceptV4 = serverV4.AcceptTcpClientAsync();
            var acceptV6 = serverV6.AcceptTcpClientAsync();
            while (true)
            {
                OnMessage("Waiting for a connection... ");
                if (Task.WaitAny(acceptV4, acceptV6) == 0)
                {
                    OnMessage("IPV4 Connected!");
                    // Copied into a local so the closure reads the completed task, not the new
                    // accept assigned just after.
                    var accepted = acceptV4;
                    Task.Run(() => OnConnect(accepted.Result));
                    acceptV4 = serverV4.AcceptTcpClientAsync();
                }
                else
                {
                    OnMessage("IPV6 Connected!");
                    var accepted = acceptV6;
                    Task.Run(() => OnConnect(accepted.Result));
                    acceptV6 = serverV6.AcceptTcpClientAsync();
                }
                Thread.Sleep(1);
            }
        }
        catch (SocketException e)
        {
            OnMessage($"SocketException: {e}");
        }
    }

    /// <summary>
    /// Runs on its own pool task per connection and owns the client, closing it in finally.
    /// </summary>
    void OnConnect(TcpClient client)
    {
        try
        {
            var stream = client.GetStream();
            // 对外开放的情况下，确保只使用内部连接
            if (!stream.ReadHeader().VerifyHeader())
            {
                // The header must be 16 random bytes followed by their MD5, as XClient sends right
                // after connecting; a failing peer gets a Close response and the connection ends.
                var err = new NetData()
                {
                    Rsp = "Close",
                    ErrorMsg = "ConnectVerifyFail",
                    ErrorID = ErrorID.ConnectVerifyFail
                };
                stream.Send(err, Alg);
                OnMessage(err.ErrorMsg);
                return;
            }

            // 持久连接
            while (stream.IsOnline())
            {
                // Blocks until a full frame arrives; the body is parsed as NetData JSON.
                var reqDat = stream.Recv(Alg).AsNetData();

                NetData? rsp = null;
                try
                {
                    // Handler exceptions become an OnReqUnHandle response echoing Req, so the
                    // connection stays open; framing, decryption or socket failures reach the
                    // outer catch and end it.
                    rsp = OnNetReq(reqDat);
                }
                catch (Exception e)
                {
                    rsp = new NetData
                    {
                        ErrorMsg = e.ToString(),
                        ErrorID = ErrorID.OnReqUnHandle,
                        Req = reqDat.Req
                    };
                    OnMessage(rsp.ErrorMsg);
                }

                stream.Send(rsp, Alg);
                Thread.Sleep(1);
            }
        }
        catch (Exception e)
        {
            // A Close error is sent only when the peer still appears connected.
            if (client.IsOnline())
            {
                var err = new NetData()
                {
                    Rsp = "Close",
                    ErrorMsg = $"Exception:{e}",
                    ErrorID = ErrorID.OnConnectUnHandle
                };
                
                client.GetStream().Send(err, Alg);
                OnMessage(err.ErrorMsg);
            }
            OnMessage($"Exception:{e}");
        }
        finally
        {
            client.Close();
            OnMessage("Connect Closed");
        }
    }
}

public class XClient
{
    protected SymmetricAlgorithm Alg;
    readonly string HostName;
    readonly int Port;

    // 校验头信息
    readonly byte[] Header = NetHelp.CreateHeader();
    
    // 持久连接
    TcpClient Tcc = new TcpClient();

    /// <summary>
    /// Alg must match the server's, since its key decrypts the cipher frames both ways.
    /// </summary>
    public XClient(SymmetricAlgorithm alg, string hostname, int port)
    {
        Alg = alg;
        HostName = hostname;
        Port = port;
    }

    /// <summary>
    /// Responses are matched to requests only by order on the single connection, so calls sharing
    /// one XClient must not overlap.
    /// </summary>
    public NetData Request(object req)
    {
        NetworkStream? stream = null;
        
        // 没有连接或者不在线需要重新连接
        if (!Tcc.IsOnline())
        {
            // A fresh TcpClient replaces the old one, and the header goes out before any framed
            // message because the server reads it first on each new connection.
            Tcc.Close();
            Tcc = new TcpClient();
            Tcc.Connect(HostName, Port);
            stream = Tcc.GetStream();
            stream.Write(Header);
        }
        else
        {
            stream = Tcc.GetStream();
        }

        NetData dat = new NetData()
        {
            Req = req,
        };

        // 发送接受一气呵成
        stream.Send(dat, Alg);
        return stream.Recv(Alg).AsNetData();
    }

    public void Close()
    {
        Tcc.Close();
    }
}

public static class NetHelp
{
    /// <summary>
    /// The header is 2 × 16 = 32 bytes: 16 random bytes, then their 16-byte MD5 digest.
    /// </summary>
    const int HeadLength = 16;

    internal static byte[] CreateHeader()
    {
        var header = new byte[HeadLength * 2];
        RandomNumberGenerator.Fill(header.AsSpan().Slice(0, HeadLength));
        MD5.HashData(header.AsSpan().Slice(0, HeadLength), header.AsSpan().Slice(HeadLength, HeadLength));
        return header;
    }

    internal static byte[] ReadHeader(this NetworkStream stream)
    {
        byte[] header = new byte[HeadLength * 2];
        while (stream.Socket.Available < HeadLength * 2);
        // Waiting until all 32 bytes are buffered lets this single Read take the whole header.
        stream.Read(header, 0, HeadLength * 2);
        return header;
    }

    internal static bool VerifyHeader(this byte[] header)
    {
        // 校验是否正确
        if (header.Length != HeadLength * 2)
        {
            return false;
        }

        // True only when the second half equals the MD5 of the first half.
        return MD5.HashData(header.AsSpan().Slice(0, HeadLength)).SequenceEqual(header[HeadLength..(HeadLength * 2)]);
    }

    internal static bool IsOnline(this NetworkStream stream)
    {
        // Probes with a non-blocking zero-byte send; success or a would-block error counts as
        // connected, any other socket error as not.
        bool beforeBlocking = stream.Socket.Blocking;
        try
        {
            stream.Socket.Blocking = false;
            // Send a 0-byte packet as a connection test
            stream.Socket.Send(new byte[] { }, 0, 0);
            return true;
        }
        catch (SocketException ex)
        {
            // 10035 == WSAEWOULDBLOCK
            if (ex.NativeErrorCode.Equals(10035))
            {
                // Still Connected, but the Send would block
                return true;
            }
            else
            {
                return false;
            }
        }
        finally
        {
            // Restore the socket's original blocking mode
            stream.Socket.Blocking = beforeBlocking;
        }
    }

    internal static void Send(this NetworkStream stream, NetData netData,
        SymmetricAlgorithm? alg = null)
    {
        // Serialized with JsonHelp's default write options, then UTF-8 encoded.
        var bytes = Encoding.UTF8.GetBytes(netData.ToText());
        Send(stream, bytes, alg);
    }

    internal static void Send(this NetworkStream stream, byte[] bytes, SymmetricAlgorithm? alg)
    {
        DataInfo dataInfo = new DataInfo();
        if (alg is not null)
        {
            bytes = bytes.Encrypt(alg);
            dataInfo.IsCipher = true;
        }
        // Length is taken after encryption, so it counts the bytes actually sent.
        dataInfo.Length = bytes.Length;

        // 先发送数据的长度
        unsafe
        {
            // The struct's memory bytes are written as is, so both ends need the same DataInfo
            // layout and byte order.
            stream.Write(new Span<byte>(&dataInfo, sizeof(DataInfo)));
        }

        // 再发送数据
        stream.Write(bytes);
    }

    internal static unsafe byte[] Recv(this NetworkStream stream, SymmetricAlgorithm? alg = null)
    {
        // Reads exactly one DataInfo's size and reinterprets those bytes as the struct to learn
        // the body length.
        byte[] byteBuffer = stream.Read(sizeof(DataInfo));
        var dataInfo = byteBuffer.AsSpan().Cast<byte, DataInfo>()[0];

        byteBuffer = stream.Read(dataInfo.Length);

        if (dataInfo.IsCipher)
        {
            // A frame flagged as cipher needs a non-null alg here.
            byteBuffer = byteBuffer.Decrypt(alg!);
        }

        return byteBuffer;
    }
    
    public static NetData AsNetData(this byte[] bytes)
        => JsonHelp.Parse<NetData>(Encoding.UTF8.GetString(bytes));
    
    /// <summary>
    /// NetworkStream.Read may return fewer bytes than asked, so this loops until length bytes
    /// arrive; a zero read means the peer closed and throws. With length 200000 the reads are
    /// 81920, 81920, then 36160; length 0 gives an empty array.
    /// </summary>
    static byte[] Read(this NetworkStream stream, int length)
    {
        // 从流中读取指定长度的数据
        ArgumentOutOfRangeException.ThrowIfNegative(length);

        // 按实际到达的数据逐块增长缓冲区
        using var buffer = new MemoryStream();
        var chunk = new byte[Math.Min(length, 81920)];
        
        while (buffer.Length < length)
        {
            var bytesRead = stream.Read(chunk, 0, (int)Math.Min(chunk.Length, length - buffer.Length));
            if (bytesRead <= 0)
            {
                throw new SocketException();
            }

            buffer.Write(chunk, 0, bytesRead);
        }
        return buffer.ToArray();
    }
}

public class NetData
{
    public object Rsp { get; set; }
    public object Req { get; set; }
    public int ErrorID { get; set; }
    public string ErrorMsg { get; set; } = string.Empty;
    /// <summary>
    /// Rsp is serialized and reparsed into a node; null gives an empty object.
    /// </summary>
    public JsonNode RspNode => Rsp is null ? new JsonObject() : JsonNode.Parse(Rsp.ToText());
    public JsonNode ReqNode => Req is null ? new JsonObject() : JsonNode.Parse(Req.ToText());
}

public static class ErrorID
{
    public static int OK = 0;
    /// <summary>
    /// ConnectVerifyFail, OnConnectUnHandle and OnReqUnHandle are set by XServer above.
    /// </summary>
    public static int ConnectVerifyFail = -1;
    public static int OnConnectUnHandle = -2;
    public static int OnReqUnHandle = -3;

    public static int NotFindNameField = -4;
    public static int NameNotImplemented = -5;

    public static int Business = -6;
}
