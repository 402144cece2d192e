/*
 * Checks the Password_Reset Encryption helpers: a reset token made from the current time decrypts
 * to a time half an hour ahead, altered ciphertext does not give the date back, and HashPassword
 * repeats for the same text.
 */
using System;
using System.Globalization;
using Password_Reset;
using Xunit;

namespace Security.Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void ResetTokenDecryptsToTheTimeHalfAnHourAhead()
        {
            // The decrypted text keeps whole seconds only, so the lower bound is one second early
            // to allow for the dropped fraction.
            DateTime before = DateTime.Now.AddMinutes(30).AddSeconds(-1);
            string token = Encryption.EncryptDateTime();
            DateTime expiry = DateTime.ParseExact(Encryption.DecryptData(token), "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange(expiry, before, DateTime.Now.AddMinutes(30));
        }

        [Fact]
        public void TamperedTokenDoesNotDecrypt()
        {
            byte[] raw = Convert.FromBase64String(Encryption.EncryptData("01/01/2030 10:00:00"));
            // Flipping bits in the last byte changes the final cipher block, so decryption either
            // throws or returns other text.
            raw[raw.Length - 1] ^= 0x5a;
            string decrypted = null;
            try { decrypted = Encryption.DecryptData(Convert.ToBase64String(raw)); } catch (Exception) { }
            Assert.NotEqual("01/01/2030 10:00:00", decrypted);

            // A changed IV would change the first block, the date, without breaking the padding.
            raw = Convert.FromBase64String(Encryption.EncryptData("01/01/2030 10:00:00"));
            raw[4] ^= 0x01;
            // A CryptographicException is expected here, so a change at this offset must be
            // rejected outright.
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => Encryption.DecryptData(Convert.ToBase64String(raw)));
        }

        [Fact]
        public void HashIsStableForTheSameTextOnly()
        {
            Assert.Equal(Encryption.HashPassword("user@example.org"), Encryption.HashPassword("user@example.org"));
            Assert.NotEqual(Encryption.HashPassword("user@example.org"), Encryption.HashPassword("other@example.org"));
        }
    }
}
