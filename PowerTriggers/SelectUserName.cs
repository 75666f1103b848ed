using System;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using PowerTriggers.ServiceReference;

namespace PowerTriggers
{
    internal partial class SelectUserName : Form
    {
        // the key is the client's setting, and must be the same in the service's
        private static readonly byte[] key = Encoding.ASCII.GetBytes(ConfigurationManager.AppSettings["EncryptionKey"]);

        private SelectUserName()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks for a user name and password, given and taken encrypted as the service encrypts them.
        /// </summary>
        public SelectUserName(string userName, string password)
            : this()
        {
            this.textBoxUserName.Text = string.IsNullOrEmpty(userName) ? string.Empty : Decrypt(userName);
            this.textBoxPassword.Text = string.IsNullOrEmpty(password) ? string.Empty : Decrypt(password);
        }

        /// <summary>
        /// The fully qualified user name that the service accepted, encrypted.
        /// </summary>
        internal string Username { get; private set; }

        /// <summary>
        /// The password, encrypted.
        /// </summary>
        internal string Password { get; private set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Only the user name is trimmed; spaces in a password are kept.
                string userName = Encrypt(this.textBoxUserName.Text.Trim());
                string password = Encrypt(this.textBoxPassword.Text);
                string errorMsg;
                bool authenticated;
                using (PowerTriggersWcfClient client = WcfClientFactory.OpenWcfClient())
                {
                    // The service may replace the name with its fully qualified, encrypted form,
                    // and that is what gets stored.
                    authenticated = client.AuthenticateUser(ref userName, out errorMsg, password);
                }
                Cursor.Current = Cursors.Default;
                if (authenticated)
                {
                    this.Username = userName;
                    this.Password = password;
                    // Only success closes the dialog; on failure it stays open to retry.
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show(this, errorMsg, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(this, "Error: " + ex.Message, "Power Triggers", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static string Encrypt(string text)
        {
            // Empty text stays empty rather than being encrypted; the constructor likewise skips
            // Decrypt for empty values.
            if (text.Length == 0)
            {
                return text;
            }
            using (var memoryStream = new MemoryStream())
            {
                // The same key bytes serve as both DES key and IV, so the service must use that
                // pair to decrypt. DES needs an 8-byte key.
                using (var cryptoStream = new CryptoStream(memoryStream, new DESCryptoServiceProvider().CreateEncryptor(key, key), CryptoStreamMode.Write))
                using (var writer = new StreamWriter(cryptoStream))
                {
                    writer.Write(text);
                }
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        private static string Decrypt(string text)
        {
            // Text that is not Base64, or made with another key, throws here.
            using (var cryptoStream = new CryptoStream(new MemoryStream(Convert.FromBase64String(text)), new DESCryptoServiceProvider().CreateDecryptor(key, key), CryptoStreamMode.Read))
            using (var reader = new StreamReader(cryptoStream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
