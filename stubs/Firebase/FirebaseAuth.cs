// Stand-in for Firebase Authentication (Firebase.Auth), phone sign-in only: VerifyPhoneNumber
// "sends" a code and reports a verification id; signing in with that id and the sent code gives a
// user whose UserId is stable for the phone number. As with Firebase's test phone numbers, the
// code that counts as sent is a setting: env var DALRITRO_FIREBASE_TEST_CODE (default "123456").
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Firebase.Auth
{
    public class FirebaseAuth
    {
        public static readonly FirebaseAuth DefaultInstance = new FirebaseAuth();

        private FirebaseUser _currentUser;

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential)
        {
            string phoneNumber;
            lock (PhoneAuthProvider.SentCodes)
            {
                if (credential.VerificationId == null ||
                    !PhoneAuthProvider.SentCodes.TryGetValue(credential.VerificationId, out phoneNumber))
                {
                    return Task.FromException<FirebaseUser>(
                        new Exception("The verification ID used to create the phone auth credential is invalid."));
                }
            }

            if (credential.SmsCode != PhoneAuthProvider.SentCode())
            {
                return Task.FromException<FirebaseUser>(new Exception(
                    "The sms verification code used to create the phone auth credential is invalid. " +
                    "Please resend the verification code sms and be sure use the verification code provided by the user."));
            }

            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(phoneNumber));
            _currentUser = new FirebaseUser(Convert.ToHexString(hash, 0, 14).ToLowerInvariant());
            return Task.FromResult(_currentUser);
        }

        public void SignOut()
        {
            _currentUser = null;
        }
    }

    public class FirebaseUser
    {
        public string UserId { get; }

        public FirebaseUser(string userId)
        {
            UserId = userId;
        }
    }

    public class Credential
    {
        internal string VerificationId;
        internal string SmsCode;
    }

    public class ForceResendingToken
    {
    }

    public class PhoneAuthProvider
    {
        /// <summary>Verification id -> phone number, for every code sent.</summary>
        internal static readonly Dictionary<string, string> SentCodes = new Dictionary<string, string>();

        internal static string SentCode()
        {
            return Environment.GetEnvironmentVariable("DALRITRO_FIREBASE_TEST_CODE") ?? "123456";
        }

        /// <summary>
        /// The auth argument is ignored here, and every provider shares the same static record of
        /// sent codes.
        /// </summary>
        public static PhoneAuthProvider GetInstance(FirebaseAuth auth)
        {
            return new PhoneAuthProvider();
        }

        /// <summary>
        /// Here the timeout and resend token are ignored and verificationCompleted is never called;
        /// codeSent or verificationFailed runs before this method returns, not later as in
        /// Firebase.
        /// </summary>
        public void VerifyPhoneNumber(string phoneNumber, uint autoVerifyTimeOutMs, ForceResendingToken forceResendingToken,
            Action<Credential> verificationCompleted, Action<string> verificationFailed,
            Action<string, ForceResendingToken> codeSent)
        {
            if (!Regex.IsMatch(phoneNumber ?? "", @"^\+[0-9]{8,15}$"))
            {
                verificationFailed("The format of the phone number provided is incorrect.");
                return;
            }

            var verificationId = Guid.NewGuid().ToString("N");
            lock (SentCodes)
            {
                SentCodes[verificationId] = phoneNumber;
            }

            codeSent(verificationId, new ForceResendingToken());
        }

        public Credential GetCredential(string verificationId, string verificationCode)
        {
            return new Credential { VerificationId = verificationId, SmsCode = verificationCode };
        }
    }
}
