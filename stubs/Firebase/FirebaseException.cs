// Stand-in for Firebase's FirebaseException (the error carried by failed Firebase tasks).
using System;
using System.Threading.Tasks;

namespace Firebase
{
    public class FirebaseException : Exception
    {
        public FirebaseException(int errorCode, string message) : base(message) { }

        internal static Task<T> Fault<T>(int errorCode, string message) => Task.FromException<T>(new FirebaseException(errorCode, message));
    }
}
