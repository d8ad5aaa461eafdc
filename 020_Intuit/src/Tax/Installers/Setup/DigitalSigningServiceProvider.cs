using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Intuit.Tax.Installers.Setup
{
    /// <summary>
    /// Process-wide singleton that checks installed files and signs or verifies XML manifests with
    /// RSA keys. Obtain it only through Instance, since the constructor is private.
    /// </summary>
    public sealed class DigitalSigningServiceProvider
    {
        /// <summary>
        /// Volatile so that a thread skipping the lock in Instance never sees a reference to a
        /// partly constructed object.
        /// </summary>
        private static volatile DigitalSigningServiceProvider s_instance;
        private static object m_syncRoot = new Object();
        private readonly int m_keySize = 1024;
        private readonly string m_publicKeyXMLStr = "<RSAKeyValue>\r\n  <Modulus>5iJhP3dP1BtYIqTLfKe4b0tPRXFHXRwuIApabstZc8z+IHdblDsZCEYQfSfNE15sAmCCch+isJ1AWaBE2Cfo+7BmnTuzIOwkpSK6XzPXGcCkYjhGthcAh2HTaevigYMdDoct9jPKcRi/VyHL1Qg+n7IPP972GHKZgMilMZZE4UE=</Modulus>\r\n  <Exponent>AQAB</Exponent>\r\n</RSAKeyValue>";

        // Constructs a new instance.
        private DigitalSigningServiceProvider()
        {
        }

        /// <summary>
        ///     Gets the instance.
        /// </summary>
        /// <value>
        ///     The instance.
        /// </value>
        public static DigitalSigningServiceProvider Instance
        {
            get
            {
                // Double-checked instantiation of singleton.
                if (s_instance == null)
                {
                    // The second null check inside the lock stops two threads that both saw null
                    // from each creating an instance.
                    lock (m_syncRoot)
                    {
                        if (s_instance == null)
                        {
                            s_instance = new DigitalSigningServiceProvider();
                        }
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        ///     Verify TurboTax decompressed dll's by creating the locking mechanism, retrying a few times.
        /// </summary>
        /// <param name="directory">        Pathname of the file.</param>
        /// <returns>
        ///     True if TurboTax dll's are OK, false if not.
        /// </returns>
        public bool verifyInstalledFiles(string directory)
        {
            // Stays -1 until the first call returns, so a retry logged from the catch block before
            // any result shows -1.
            int result = -1;
            int count = 0;
            // Four attempts in all. A result of 2 and a thrown exception both count toward the
            // limit.
            int MAX_COUNT = 4;

            while (true)
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(directory);
                    // A missing directory returns false at once, with no retry.
                    if (!di.Exists)
                    {
                        ApplicationUtils.WriteLiteLog(string.Format("verifyInstalledFiles() failed. {0} does not exist.", directory));
                        return false;
                    }

                    // The assembly is loaded from the given directory and the call is made through
                    // reflection. A missing file, type or method therefore lands in the catch
                    // block and is retried like any other failure.
                    Assembly assembly = Assembly.LoadFrom(Path.Combine(directory, "TVM.dll"));
                    Type typee = assembly.GetType("TVM.TVInterop");
                    result = (int)typee.InvokeMember("CreateLockingMechanism", BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null,
                            new object[] { Path.Combine(directory, "perwin.ini"), 2 });

                    // Result 2 is retried at once with no pause, unlike the exception path. Any
                    // other result counts as success.
                    if (result == 2)
                    {
                        count = count + 1;
                        if (count >= MAX_COUNT)
                        {
                            ApplicationUtils.WriteLiteLog(string.Format("CreateLockingMechanism() failed.  Count={0}.", count));
                            return false;
                        }

                        ApplicationUtils.WriteLiteLog(string.Format("CreateLockingMechanism() failed, count={0}, retrying...", count));
                        continue;
                    }

                    ApplicationUtils.WriteLiteLog(string.Format("CreateLockingMechanism() succeeded. {0} with result {1}. Count = {2}", directory, result, count));
                    return true;
                }
                catch (Exception)
                {
                    count = count + 1;
                    if (count >= MAX_COUNT)
                    {
                        ApplicationUtils.WriteLiteLog(string.Format("CreateLockingMechanism():catch() failed.  Count={0}", count));
                        return false;
                    }

                    ApplicationUtils.WriteLiteLog(string.Format("CreateLockingMechanism():catch() failed in {0} with result {1}. Count={2}", directory, result, count));
                    // Worst case is three two-second waits, about six seconds, before the fourth
                    // failure returns false.
                    System.Threading.Thread.Sleep(2000);
                    continue;
                }
            }
        }

        /// <summary>
        ///     Indicates whether the XML file signature is valid or not using self signed certificate
        /// </summary>
        /// <param name="path">        Path of the local file.</param>
        /// <returns>
        ///     True if the signature is valid, false if not.
        /// </returns>
        public bool IsXmlFileSignatureValid(string path)
        {
            bool signatureValid = false;

            if (path == null)
            {
                throw new ArgumentException("File path is inavlid");
            }

            if (!File.Exists(path))
            {
                throw new ArgumentException(string.Format("File at path {0} does not exist", path));
            }

            // The built-in public key is tried first. Its XML replaces the key pair generated for
            // the requested size.
            RSACryptoServiceProvider Key = new RSACryptoServiceProvider(m_keySize);
            Key.FromXmlString(m_publicKeyXMLStr);

            // Create a new XML document.
            XmlDocument xmlDocument = new XmlDocument();

            // Load an XML file into the XmlDocument object.
            xmlDocument.PreserveWhitespace = true;
            // A null resolver keeps external entities and DTDs from being fetched while loading.
            // Whitespace must be preserved because any change to it alters the digest.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(path);

            // Create a new SignedXml object and pass it the XML document class.
            SignedXml signedXml = new SignedXml(xmlDocument);

            // Find the "Signature" node and create a new XmlNodeList object.
            XmlNodeList nodeList = xmlDocument.GetElementsByTagName("Signature");

            // Fail if no signature was found.
            if (nodeList.Count <= 0)
            {
                Trace.WriteLine("Verification failed: No Signature was found in the document.");
                return false;
            }

            // Fail if more than one signature was found.
            if (nodeList.Count >= 2)
            {
                Trace.WriteLine("Verification failed: More that one signature was found for the document.");
                return false;
            }

            // Load the first <signature> node.
            signedXml.LoadXml((XmlElement)nodeList[0]);

            // First uses the public key present in installer to validate the signature of the input XML file
            signatureValid = signedXml.CheckSignature(Key);

            // If the built-in key rejects the signature, the key in the machine container used by
            // SignXmlFile is tried. Files signed on this machine can then still pass.
            if (!signatureValid)
            {
                CspParameters cspParams = new CspParameters();
                // The container name and flags must match SignXmlFile exactly, or this check runs
                // against a different key. If the container does not exist, a new key is created
                // in it and the check fails.
                cspParams.KeyContainerName = "com.intuit.turbotax.windows.installer.rsa.key";
                cspParams.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.NoPrompt;
                RSACryptoServiceProvider rsaKey = new RSACryptoServiceProvider(cspParams);
                signatureValid = signedXml.CheckSignature(rsaKey);
            }

            return signatureValid;
        }

        /// <summary>
        ///     Signs a local file using self signed certificate
        /// </summary>
        /// <param name="path">        Path of the local file.</param>
        public void SignXmlFile(string path)
        {
            if (path == null)
            {
                throw new ArgumentException("File path is inavlid");
            }

            if (!File.Exists(path))
            {
                throw new ArgumentException(string.Format("File at path {0} does not exist", path));
            }

            // Use the RSA key stored in the machine key container.
            CspParameters cspParams = new CspParameters();
            // Same container and flags as the fallback in IsXmlFileSignatureValid. A key is
            // created in the machine store on first use if none exists.
            cspParams.KeyContainerName = "com.intuit.turbotax.windows.installer.rsa.key";
            cspParams.Flags = CspProviderFlags.UseMachineKeyStore | CspProviderFlags.NoPrompt;
            RSACryptoServiceProvider Key = new RSACryptoServiceProvider(cspParams);

            // Create a new XML document.
            XmlDocument xmlDocument = new XmlDocument();

            // Load an XML file into the XmlDocument object.
            xmlDocument.PreserveWhitespace = true;
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(path);

            // Remove Any existing signature from the document
            try
            {
                // Find the "Signature" node and create a new XmlNodeList object.
                XmlNodeList nodeList = xmlDocument.GetElementsByTagName("Signature");
                // Only the first existing Signature element is removed before the new one is
                // appended.
                if (nodeList.Count > 0)
                {
                    nodeList[0].ParentNode.RemoveChild(nodeList[0]);
                }
            } catch(InvalidOperationException e)
            {
                ApplicationUtils.WriteLiteLog(string.Format("Delete Signature Element {0}", e.ToString()));
            }

            // Create a SignedXml object.
            SignedXml signedXml = new SignedXml(xmlDocument);

            // Add the key to the SignedXml document.
            signedXml.SigningKey = Key;

            // Create a reference to be signed.
            Reference reference = new Reference();

            // An empty URI references the entire XML document.
            reference.Uri = "";

            // Add an enveloped transformation to the reference.
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            // The enveloped transform leaves the Signature element out of the digest. This is what
            // lets the signature be appended inside the very document it signs.
            reference.AddTransform(env);

            // Add the reference to the SignedXml object.
            signedXml.AddReference(reference);

            // Compute the signature.
            signedXml.ComputeSignature();

            // Get the XML representation of the signature and save it to an XmlElement object.
            XmlElement xmlDigitalSignature = signedXml.GetXml();

            // Append the element
            xmlDocument.DocumentElement.AppendChild(xmlDocument.ImportNode(xmlDigitalSignature, true));

            // Save the signed XML document to disk.
            xmlDocument.Save(path);
        }
    }
}
