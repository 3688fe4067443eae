/*
 * Loads X.509 certificates from a certificate store, a file or PEM files, writes them back out,
 * and adds extension methods on RSACryptoServiceProvider that import and export keys as XML, PEM,
 * PKCS#1 or PKCS#8, and sign, verify, encrypt and decrypt strings. Text becomes bytes through the
 * caller's encoding or UTF-8, and binary results travel as Base64. Sign pairs with Verify, and
 * Encrypt with Decrypt, only when both sides use the same encoding and hash. The raw DER importers
 * rely on GetPemCore to strip the PEM armor before Base64 decoding.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Cryptography;

public static class X509Helper
{
    public static X509Certificate2 X509Load4SS(string name, StoreName storeName, StoreLocation storeLoc)
    {
        // The subject is compared by exact string equality, so only a certificate whose whole
        // subject is this single CN matches; a subject like "CN=web, O=Org" is skipped. The first
        // match in store order is returned, and null if none matches.
        string nameKey = "CN=" + name;
        using var store = new X509Store(storeName, storeLoc, OpenFlags.ReadWrite);

        store.Open(OpenFlags.ReadWrite);
        foreach (var cert in store.Certificates)
        {
            if (cert.Subject == nameKey)
            {
                return cert;
            }
        }

        return null;
    }

    /// <summary>
    /// A null password suits an unprotected file; flags decide how and where any private key is
    /// stored.
    /// </summary>
    public static X509Certificate2 X509Load4File(string certFile,
        X509KeyStorageFlags flags = X509KeyStorageFlags.DefaultKeySet, string? password = null)
        => new X509Certificate2(certFile, password, flags);

    /// <summary>
    /// A null or empty password selects the plain PEM path; otherwise the key PEM must be
    /// encrypted. A null keyPemFile makes the key be read from certPemFile itself.
    /// </summary>
    public static X509Certificate2 X509Load4Pem(string certPemFile, string? keyPemFile = null, string? password = null)
    {
        if (string.IsNullOrEmpty(password))
        {
            return X509Certificate2.CreateFromPemFile(certPemFile, keyPemFile);
        }

        return X509Certificate2.CreateFromEncryptedPemFile(certPemFile, password, keyPemFile);
    }

    /// <summary>
    /// Any existing file is overwritten; the password applies to formats that can protect a key,
    /// such as Pkcs12.
    /// </summary>
    public static void X509Save(this X509Certificate2 x509, string certFile,
        X509ContentType contentType,
        string? password = null)
    {
        var text = x509.Export(contentType, password);
        File.WriteAllBytes(certFile, text);
    }

    /// <summary>
    /// Only the certificate is written, never its private key.
    /// </summary>
    public static void X509Save2Pem(this X509Certificate2 x509, string certPemFile)
    {
        var text = x509.ExportCertificatePem();
        File.WriteAllText(certPemFile , text);
    }

    /// <summary>
    /// Drops every line beginning with "-----", so "-----BEGIN X-----\nMIIB\nAQAB\n-----END X-----"
    /// gives "MIIB\nAQAB". Splitting on "\n" can leave "\r" at line ends, which
    /// Convert.FromBase64String ignores as whitespace.
    /// </summary>
    public static string GetPemCore(string pemFull)
        => string.Join('\n', pemFull.Trim().Split("\n").Where(i => !i.StartsWith("-----")));

    public static void KeyFromXml(this RSACryptoServiceProvider csp, string xmlString)
        => csp.FromXmlString(xmlString);

    public static string KeyToXml(this RSACryptoServiceProvider csp, bool full)
        => csp.ToXmlString(full);

    /// <summary>
    /// ImportFromPem picks the key kind from the PEM label; with a password the PEM must be an
    /// encrypted PKCS#8 private key.
    /// </summary>
    public static void KeyFrom(this RSACryptoServiceProvider csp,
        string pemString, string? password = null)
    {
        if (string.IsNullOrEmpty(password))
        {
            csp.ImportFromPem(pemString);
        }
        else
        {
            csp.ImportFromEncryptedPem(pemString, password);
        }
    }

    /// <summary>
    /// The PEM label is ignored, so the body must be a PKCS#1 RSAPrivateKey, as PrivateRSA
    /// produces.
    /// </summary>
    public static void PrivateRSAFrom(this RSACryptoServiceProvider csp, string pemString)
    {
        byte[] base64Bytes = Convert.FromBase64String(X509Helper.GetPemCore(pemString));
        csp.ImportRSAPrivateKey(base64Bytes, out _);
    }

    /// <summary>
    /// Expects a PKCS#1 RSAPublicKey body as PublicRSA writes; a SubjectPublicKeyInfo body does not
    /// parse here.
    /// </summary>
    public static void PublicRSAFrom(this RSACryptoServiceProvider csp, string pemString)
    {
        byte[] base64Bytes = Convert.FromBase64String(X509Helper.GetPemCore(pemString));
        csp.ImportRSAPublicKey(base64Bytes, out _);
    }

    public static void PrivatePkcs8From(this RSACryptoServiceProvider csp,
        string pemString, string? password = null)
    {
        // The same decoded DER is used on both paths; the password only chooses the encrypted
        // PKCS#8 importer.
        byte[] base64Bytes = Convert.FromBase64String(X509Helper.GetPemCore(pemString));

        if (string.IsNullOrEmpty(password))
        {
            csp.ImportPkcs8PrivateKey(base64Bytes, out _);
        }
        else
        {
            csp.ImportEncryptedPkcs8PrivateKey(password, base64Bytes, out _);
        }
    }

    public static string PublicXml(this RSACryptoServiceProvider csp)
        => csp.ToXmlString(false);

    public static string PrivateXml(this RSACryptoServiceProvider csp)
        => csp.ToXmlString(true);

    public static string PrivateRSA(this RSACryptoServiceProvider csp)
        => csp.ExportRSAPrivateKeyPem();

    public static string PublicRSA(this RSACryptoServiceProvider csp)
        => csp.ExportRSAPublicKeyPem();

    public static string PrivatePkcs8(this RSACryptoServiceProvider csp)
        => csp.ExportPkcs8PrivateKeyPem();

    public static string Sign(this RSACryptoServiceProvider priCSP, string srcText,
        Encoding? encoding = null,
        HashAlgorithmName? halg = null)
    {
        byte[] srcBytes = (encoding ?? Encoding.UTF8).GetBytes(srcText);
        // With no hash given, the SHA1 name is passed; the signature bytes are returned as Base64.
        return Convert.ToBase64String(priCSP.SignData(srcBytes, halg?.Name ?? HashAlgorithmName.SHA1.ToString()));
    }

    public static bool Verify(this RSACryptoServiceProvider pubCSP, string srcText, string signedText,
        Encoding? encoding = null,
        HashAlgorithmName? halg = null)
    {
        byte[] srcBytes = (encoding ?? Encoding.UTF8).GetBytes(srcText);
        byte[] signedBytes = Convert.FromBase64String(signedText);
        // Must be given the encoding and hash used by Sign; text that is not valid Base64 throws
        // FormatException.
        return pubCSP.VerifyData(srcBytes, halg?.Name ?? HashAlgorithmName.SHA1.ToString(), signedBytes);
    }

    public static string Encrypt(this RSACryptoServiceProvider pubCSP, string data, Encoding? encoding = null)
    {
        // False selects PKCS#1 v1.5 padding, so the encoded text is limited by key size: a
        // 2048-bit key takes at most 256 − 11 = 245 bytes.
        var encryptedBytes = pubCSP.Encrypt((encoding ?? Encoding.UTF8).GetBytes(data), false);
        return Convert.ToBase64String(encryptedBytes);
    }

    public static string Decrypt(this RSACryptoServiceProvider priCSP, string data, Encoding? encoding = null)
    {
        var encryptedBytes = Convert.FromBase64String(data);
        // Uses the same padding flag as Encrypt; the encoding must match the one used to encrypt.
        var bytes = priCSP.Decrypt(encryptedBytes, false);
        return (encoding ?? Encoding.UTF8).GetString(bytes);
    }
}
