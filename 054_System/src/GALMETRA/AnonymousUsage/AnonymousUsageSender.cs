/*
 * Collects anonymous usage events and posts them as JSON to a web API.
 * InitializeApplicationDetails must run first: it stores the application, version and details
 * provider, then under the shared mutex creates a session id, a user id hashed from processor,
 * BIOS and baseboard WMI values, and OS, CPU and RAM strings. SendPostToApiAsync starts a task
 * that runs SendPostToApi, which takes the same mutex, builds an EventModel whose string fields
 * are each AES-encrypted and Base64-encoded, serializes it and posts it with an AuthToken query
 * value. Errors inside these methods are caught and logged instead of being passed to callers.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GALMETRA.AnonymousUsage
{
    public static class AnonymousUsageSender
    {
        /// <summary>
        /// Milliseconds, assigned to request.Timeout for each post.
        /// </summary>
        private const int TIMEOUT = 30 * 1000; //30 sec
        /// <summary>
        /// Base endpoint; each request appends an AuthToken query parameter to it.
        /// </summary>
        private readonly static string m_apiUrl = "http://api.usage-stats.example:915/api/Event";

        private static ClientApplication m_application;
        private static string m_applicationVersion;
        /// <summary>
        /// Shared by initialization and sending, so one post runs at a time and no post overlaps
        /// initialization; a Mutex must be released by the thread that took it.
        /// </summary>
        private static Mutex m_mutex = new Mutex();
        private static String m_userId;
        private static String m_OSversion;
        private static String m_cpu;
        private static String m_memoryRam;
        private static String m_sessionId;
        /// <summary>
        /// Gates SendPostToApiAsync and SendPostToApi; set only after every machine detail has been
        /// read.
        /// </summary>
        private static bool m_initialized = false;
        /// <summary>
        /// Supplies the OS, CPU, RAM and screen resolution strings and performs the WMI identifier
        /// lookups.
        /// </summary>
        private static Common.IUsageDetailsProvider m_usageDetailsProvider;

        public static void InitializeApplicationDetails(ClientApplication application, string applicationVersion, Common.IUsageDetailsProvider usageDetailsProvider)
        {
            bool mutexTaken = false;
            try
            {
                // Thrown before the mutex is taken, so mutexTaken stays false and finally does not
                // release.
                if (usageDetailsProvider == null)
                {
                    throw new ArgumentNullException("usageDetailsProvider");
                }

                // These three are assigned before the m_initialized check, so a repeated call
                // still replaces them while session and machine details stay as first computed.
                m_usageDetailsProvider = usageDetailsProvider;

                m_application = application;
                m_applicationVersion = applicationVersion;

                // mutexTaken records whether finally must release; WaitOne with no timeout blocks
                // until a running post finishes.
                mutexTaken = m_mutex.WaitOne();

                // A second call keeps the first session id; finally still releases the mutex.
                if (m_initialized)
                    return;

                m_sessionId = Guid.NewGuid().ToString();
                // Only the SHA-256 hex of the concatenated identifiers is kept, so the same
                // hardware gives the same user id without storing the raw values.
                m_userId = GenerateHash(GetCPUId() + GetBIOSId() + GetMotherboardId());
                m_OSversion = m_usageDetailsProvider.GetOSVersion();
                m_cpu = m_usageDetailsProvider.GetCPU();
                m_memoryRam = m_usageDetailsProvider.GetRAM();

                // Set last, so an exception from any provider call leaves it false, sends keep
                // refusing and a later call can retry.
                m_initialized = true;
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex, "Unable to create AnonymousUsageAPIHelper. Problem during initialization.");
            }
            finally
            {
                if (mutexTaken)
                    m_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Returns as soon as the task is started; the arguments are captured by the lambda and the
        /// caller never waits for the post or sees its errors.
        /// </summary>
        public static void SendPostToApiAsync(string action, string moduleDescription, ApplicationEventType eventType, DateTime timeStamp)
        {
            try
            {
                // Checked here so the error is logged on the caller's thread instead of inside the
                // task.
                if (!m_initialized)
                    throw new InvalidOperationException("Anonymous usage has not been initialized. InitializeClassAttributes must be called first.");

                //this will just send it asynchronously, we don't need a separate class to do this
                Task t = new Task(() => SendPostToApi(action, moduleDescription, eventType, timeStamp));
                t.Start();
            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
            }
        }

        private static void SendPostToApi(string action, string description, ApplicationEventType eventType, DateTime timeStamp)
        {
            try
            {
                if (!m_initialized)
                    throw new InvalidOperationException("Anonymous usage has not been initialized. InitializeClassAttributes must be called first.");

                // Waits with no timeout; the task thread holds the mutex for the whole request, up
                // to the timeout on each network call.
                m_mutex.WaitOne();

                EventModel eventModel = CreateEventModel(action, description, eventType, timeStamp);
                // The token is the SHA-256 hex of the already encrypted Action, the same string
                // sent in the body's Action field.
                string apiKeyUrl = m_apiUrl + "?AuthToken=" + GenerateHash(eventModel.Action);

                DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(EventModel));
                MemoryStream stream = new MemoryStream();
                json.WriteObject(stream, eventModel);
                // Rewinds after writing; without it ReadToEnd starts at the end and returns an
                // empty string.
                stream.Position = 0;

                StreamReader sr = new StreamReader(stream);
                string myStr = sr.ReadToEnd();

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(apiKeyUrl);
                request.Timeout = TIMEOUT;
                request.Method = "POST";
                // ContentLength must be the UTF-8 byte count, which differs from the string length
                // when any character encodes to more than one byte.
                byte[] byteArray = Encoding.UTF8.GetBytes(myStr);
                request.ContentLength = byteArray.Length;
                request.ContentType = "application/json";

                try
                {
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(byteArray, 0, byteArray.Length);
                    }
                }
                catch (Exception ex)
                {
                    // Returns without reading a response; finally still releases the mutex.
                    Common.Logger.LogException(ex, "ERROR: Could not contact the specified server");
                    return;
                }

                try
                {
                    // just to get response. Not used.
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // GetResponse is what completes the request; the length is read only to
                        // consume the response, and non-success statuses arrive as WebException.
                        long length = response.ContentLength;
                    }
                }
                catch (WebException ex)
                {
                    Common.Logger.LogException(ex, "ERROR: Unable to post to API.");
                }


            }
            catch (Exception ex)
            {
                Common.Logger.LogException(ex);
            }
            finally
            {
                m_mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Every string field, including enums sent as their integer text, goes through AESEncrypt;
        /// TimeStamp alone is sent unencrypted. The nested ClientDetails initializer sets
        /// properties on the ClientModel created by the EventModel constructor, not on a new
        /// object.
        /// </summary>
        private static EventModel CreateEventModel(string action, string descritpion, ApplicationEventType eventType, DateTime timeStamp)
        {

            EventModel eventModel = new EventModel
            {
                Application = AESEncrypt(((int)m_application).ToString()),
                ApplicationVersion = AESEncrypt(m_applicationVersion),
                Action = AESEncrypt(action),
                Description = AESEncrypt(descritpion),
                TimeStamp = timeStamp,
                EventType = AESEncrypt(((int)eventType).ToString()),
                SessionId = AESEncrypt(m_sessionId),
                ClientDetails =
                            {
                                Region = AESEncrypt(System.Globalization.RegionInfo.CurrentRegion.ToString()),
                                x64 = AESEncrypt(Environment.Is64BitOperatingSystem.ToString()),
                                OSVersion = AESEncrypt(m_OSversion),
                                CPU = AESEncrypt(m_cpu),
                                Memory = AESEncrypt(m_memoryRam),
                                Resolution = AESEncrypt(m_usageDetailsProvider.ScreenResolution),
                                UserId = AESEncrypt(m_userId)
                            }
            };

            return eventModel;
        }

        /// <summary>
        /// Returns lowercase hex, two characters per byte, so SHA-256's 32 bytes give a
        /// 64-character string.
        /// </summary>
        private static string GenerateHash(string value)
        {
            StringBuilder stringBuilder = new StringBuilder();
            using (SHA256 hash = SHA256.Create())
            {
                Encoding encoding = Encoding.UTF8;
                Byte[] result = hash.ComputeHash(encoding.GetBytes(value));
                foreach (Byte b in result)
                {
                    stringBuilder.Append(b.ToString("x2"));
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Derives a 256-bit key from the passphrase and salt with PasswordDeriveBytes, encrypts in
        /// CBC mode with a fixed IV and returns Base64. With key and IV fixed, equal inputs always
        /// yield equal ciphertext.
        /// </summary>
        private static string AESEncrypt(string plainText)
        {
            string PassPhrase = "<PASSPHRASE>";
            string SaltValue = "<SALT_VALUE>";
            string HashAlgorithm = "SHA1";
            int PasswordIterations = 3;
            string InitVector = "<INIT_VECTOR_16>";          //MUST BE 16 BYTES
            int KeySize = 256;                               // can be 192 or 128

            // Null or empty input becomes "n/a", so every field carries ciphertext and GetBytes
            // never receives null.
            if (string.IsNullOrEmpty(plainText))
                plainText = "n/a";

            byte[] initVectorBytes = Encoding.ASCII.GetBytes(InitVector);
            byte[] saltValueBytes = Encoding.ASCII.GetBytes(SaltValue);
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            PasswordDeriveBytes password = new PasswordDeriveBytes(PassPhrase, saltValueBytes, HashAlgorithm, PasswordIterations);
            // 256 / 8 = 32 key bytes.
            byte[] keyBytes = password.GetBytes(KeySize / 8);
            RijndaelManaged symmetricKey = new RijndaelManaged();
            symmetricKey.Mode = CipherMode.CBC;
            byte[] cipherTextBytes = null;

            using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes))
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                        // Writes the padded final block before ToArray; without it the last block
                        // would be missing from the result.
                        cryptoStream.FlushFinalBlock();
                        cipherTextBytes = memoryStream.ToArray();
                        memoryStream.Close();
                        cryptoStream.Close();
                    }
                }
            }
            // Clears the key material held by the algorithm object.
            symmetricKey.Clear();
            return Convert.ToBase64String(cipherTextBytes);
        }

        /// <summary>
        /// Fallback order: UniqueId, then ProcessorId, then Name (or Manufacturer if Name is empty)
        /// with MaxClockSpeed appended. For example, with the first two empty and Name "X", the
        /// result is "X" followed by the clock speed.
        /// </summary>
        private static String GetCPUId()
        {
            string id = GetIdentifier("Win32_Processor", "UniqueId");
            // The fallback is taken only when the provider returns exactly the empty string.
            if (id == "")
            {
                id = GetIdentifier("Win32_Processor", "ProcessorId");
                if (id == "")
                {
                    id = GetIdentifier("Win32_Processor", "Name");
                    if (id == "")
                    {
                        id = GetIdentifier("Win32_Processor", "Manufacturer");
                    }
                    //since the model name and stuff will be the same
                    id += GetIdentifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return id;
        }

        private static String GetIdentifier(string wmiClass, string wmiProperty)
        {
            return m_usageDetailsProvider.GetIdentifier(wmiClass, wmiProperty);
        }

        /// <summary>
        /// Values are joined with no separator before hashing.
        /// </summary>
        private static String GetBIOSId()
        {
            return (GetIdentifier("Win32_BIOS", "Manufacturer")
            + GetIdentifier("Win32_BIOS", "SMBIOSBIOSVersion")
            + GetIdentifier("Win32_BIOS", "IdentificationCode")
            + GetIdentifier("Win32_BIOS", "SerialNumber")
            + GetIdentifier("Win32_BIOS", "ReleaseDate")
            + GetIdentifier("Win32_BIOS", "Version"));
        }
        private static String GetMotherboardId()
        {
            return (GetIdentifier("Win32_BaseBoard", "Model")
            + GetIdentifier("Win32_BaseBoard", "Manufacturer")
            + GetIdentifier("Win32_BaseBoard", "Name")
            + GetIdentifier("Win32_BaseBoard", "SerialNumber"));
        }

        /// <summary>
        /// Serialized by DataContractJsonSerializer; property names become the JSON keys the API
        /// reads.
        /// </summary>
        public class EventModel
        {
            public String Application { get; set; }

            public String ApplicationVersion { get; set; }

            public String EventType { get; set; }

            public String Action { get; set; }

            public String Description { get; set; }

            public String SessionId { get; set; }

            public ClientModel ClientDetails { get; set; }

            /// <summary>
            /// Written in DataContractJsonSerializer's "/Date(milliseconds)/" form.
            /// </summary>
            public DateTime TimeStamp { get; set; }

            public EventModel()
            {
                // Created here so CreateEventModel's nested initializer has an object to fill.
                this.ClientDetails = new ClientModel();
            }
        }

        public class ClientModel
        {
            public String UserId { get; set; }

            public String Region { get; set; }

            public String OSVersion { get; set; }

            public String x64 { get; set; }

            public String Memory { get; set; }

            public String CPU { get; set; }

            public String Resolution { get; set; }
        }

    }

}
