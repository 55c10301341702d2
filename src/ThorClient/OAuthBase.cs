/*
 * Signs HTTP requests with OAuth Core 1.0 HMAC-SHA1 and builds the matching Authorization header.
 * A caller takes a nonce and timestamp from GenerateNonce and GenerateTimeStamp and passes the
 * same pair to GenerateSignature and then GenerateAuthorizationHeader. Both of those build their
 * oauth_ parameters through GetOAuthParameters, so the header repeats exactly the values the
 * signature covered. Encode supplies the percent-encoding for the base string, the key and the
 * header values, and no method keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace ThorClient
{
    /// <summary>
    /// OAuth Core 1.0 request signing (HMAC-SHA1) and the Authorization header that carries it
    /// </summary>
    public class OAuthBase
    {
        /// <summary>
        /// These are the RFC 3986 unreserved characters, and any byte in this set passes through
        /// unchanged.
        /// </summary>
        private const string UnreservedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-._~";

        /// <summary>
        /// Percent-encodes a value as OAuth Core 1.0 section 5.1 asks: UTF-8 bytes, unreserved characters kept
        /// </summary>
        private static string Encode(string value)
        {
            StringBuilder result = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(value ?? String.Empty))
            {
                // Each UTF-8 byte is cast to char, and bytes of 0x80 or more never match, so "é"
                // becomes "%C3%A9". A space becomes "%20" rather than "+", and null encodes as an
                // empty string.
                if (UnreservedChars.IndexOf((char)b) >= 0)
                {
                    result.Append((char)b);
                }
                else
                {
                    // The X2 format gives the two uppercase hex digits that the encoding needs.
                    result.Append('%').Append(b.ToString("X2"));
                }
            }
            return result.ToString();
        }

        private static List<KeyValuePair<string, string>> GetOAuthParameters(string consumerKey, string token,
            string timeStamp, string nonce, string signatureMethod)
        {
            List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
            parameters.Add(new KeyValuePair<string, string>("oauth_consumer_key", consumerKey));
            parameters.Add(new KeyValuePair<string, string>("oauth_nonce", nonce));
            parameters.Add(new KeyValuePair<string, string>("oauth_signature_method", signatureMethod));
            parameters.Add(new KeyValuePair<string, string>("oauth_timestamp", timeStamp));
            // When the token is null or empty, no oauth_token is sent, and only the consumer key
            // identifies the request.
            if (!String.IsNullOrEmpty(token))
            {
                parameters.Add(new KeyValuePair<string, string>("oauth_token", token));
            }
            parameters.Add(new KeyValuePair<string, string>("oauth_version", "1.0"));
            return parameters;
        }

        public string GenerateNonce()
        {
            return Guid.NewGuid().ToString("N");
        }

        public string GenerateTimeStamp()
        {
            TimeSpan sinceEpoch = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // This is the count of whole seconds since the Unix epoch in UTC, rounded down.
            return Convert.ToInt64(Math.Floor(sinceEpoch.TotalSeconds)).ToString();
        }

        /// <summary>
        /// Signs a request with HMAC-SHA1 over the signature base string of OAuth Core 1.0 section 9.1
        /// </summary>
        public string GenerateSignature(Uri url, string consumerKey, string consumerSecret, string token,
            string tokenSecret, string httpMethod, string timeStamp, string nonce,
            out string normalizedUrl, out string normalizedRequestParameters)
        {
            List<KeyValuePair<string, string>> parameters = GetOAuthParameters(consumerKey, token, timeStamp, nonce, "HMAC-SHA1");
            string query = url.Query.TrimStart('?');
            // Query pairs are URL-decoded and later re-encoded with Encode, so they are signed in
            // OAuth's encoding. The split at the first '=' turns "a=b=c" into key "a" and value
            // "b=c", and a pair with no '=' gets an empty value.
            foreach (string pair in query.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(new char[] { '=' }, 2);
                parameters.Add(new KeyValuePair<string, string>(HttpUtility.UrlDecode(parts[0]),
                    parts.Length > 1 ? HttpUtility.UrlDecode(parts[1]) : String.Empty));
            }

            // Pairs are encoded first and then sorted ordinally by key and, when keys repeat, by
            // value. For example, query "b=2&a=1" sorts as "a=1&b=2&oauth_consumer_key=...", since
            // 'a' < 'b' < 'o'.
            normalizedRequestParameters = String.Join("&", parameters
                .Select(p => new KeyValuePair<string, string>(Encode(p.Key), Encode(p.Value)))
                .OrderBy(p => p.Key, StringComparer.Ordinal)
                .ThenBy(p => p.Value, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value));

            normalizedUrl = url.Scheme.ToLowerInvariant() + "://" + url.Host.ToLowerInvariant();
            if (!url.IsDefaultPort)
            {
                normalizedUrl += ":" + url.Port;
            }
            normalizedUrl += url.AbsolutePath;

            // The URL and the parameter string are encoded again here, so an '&' inside them
            // cannot be mistaken for one of the three separators.
            string signatureBase = httpMethod.ToUpperInvariant() + "&" + Encode(normalizedUrl) + "&" + Encode(normalizedRequestParameters);
            // A null or empty token secret still leaves the trailing '&'.
            string key = Encode(consumerSecret) + "&" + Encode(tokenSecret);

            using (HMACSHA1 hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(signatureBase)));
            }
        }

        /// <summary>
        /// The Authorization header of OAuth Core 1.0 section 5.4.1, with every signed oauth_ parameter and the signature
        /// </summary>
        public string GenerateAuthorizationHeader(string consumerKey, string token, string timeStamp, string nonce,
            string signatureMethod, string signature)
        {
            List<KeyValuePair<string, string>> parameters = GetOAuthParameters(consumerKey, token, timeStamp, nonce, signatureMethod);
            parameters.Add(new KeyValuePair<string, string>("oauth_signature", signature));
            // Each value is encoded and quoted, with no realm. A '+', '/' or '=' in the Base64
            // signature becomes %2B, %2F or %3D.
            return "OAuth " + String.Join(",", parameters.Select(p => p.Key + "=\"" + Encode(p.Value) + "\""));
        }
    }
}
