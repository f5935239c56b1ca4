using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace TalteNia
{
 
public class CalvivoCrypto
{
   public const int _MAX_STRING_LENGTH  = 512;

   /// <summary>
   /// This function is used for encrypting/decrypting a credential string
   /// </summary>   
   /// <param name="bEncryptString">
   /// Encrypt or Decrypt
   /// </param>
   /// <param name="sCredential">
   /// The plain credential, or its encrypted hex form enclosed in braces.
   /// </param>
   public static bool GenerateEncryptedDecryptedString(
      bool bEncryptString,
      string sCredential, 
      StringBuilder sbString, int iStringSize
   )
   {
            //First Setup the Algorithm
      AesCryptoServiceProvider oCryptoAlgorithm = new AesCryptoServiceProvider();
      MemoryStream oStream = new MemoryStream();
      CryptoStream oCryptoStream = null;

      byte[] CredentialInBytes;
      string sKeyString = "KEY_PLACEHOLDER_0123456789ABCDEF";

      try
      { 
      if(bEncryptString == false)
      {
         // OK we have a string that is effectively Convert to an array of bytes
	 int iCredentialLength = sCredential.Length/2 - 1;
         CredentialInBytes = new byte[iCredentialLength];   
	 for (int i = 0; i < iCredentialLength; i++)
	 {
            string sVal = String.Format("0x{0}", sCredential.Substring(1 + i * 2, 2));
            CredentialInBytes[i] = (byte)Convert.ToUInt32(sVal, 16);
	 }      
      }
      else
      {
	CredentialInBytes = Encoding.ASCII.GetBytes(sCredential);
      }

      //Setup Key and Initialization Vector for encryption/decryption
      byte[] bKey = Encoding.ASCII.GetBytes(sKeyString.ToCharArray(), 0, 32);
      byte[] bIV = Encoding.ASCII.GetBytes(sKeyString.ToCharArray(), 0, 16);

      //Now Setup the stream Depending upon whether we want to encrypt or decrypt the data
      if(bEncryptString == true)
      {
         oCryptoStream = new CryptoStream(oStream, oCryptoAlgorithm.CreateEncryptor(bKey, bIV),
                                                           CryptoStreamMode.Write);
      }
      else
      {
         oCryptoStream = new CryptoStream(oStream, oCryptoAlgorithm.CreateDecryptor(bKey, bIV),
                                                           CryptoStreamMode.Write);	 
      }

	  // Generate Encryption/Decryption String
	  oCryptoStream.Write(CredentialInBytes, 0, CredentialInBytes.Length);
          oCryptoStream.FlushFinalBlock();
      }
      catch(Exception)
      {
          // Closing the crypto stream runs the final block transform again, which throws again
          // after a failed one; that second failure is not this method's answer.
          try
          {
             if(oCryptoStream != null)
                oCryptoStream.Close();
          }
          catch(Exception) { }
          oStream.Close();
          oCryptoAlgorithm.Clear();
       return false;
      }   

      byte[] CryptoBytes = new byte[oStream.Length];

      // Read Back the String
      oStream.Position = 0;
      oStream.Read(CryptoBytes, 0, oStream.ToArray().Length);
      oCryptoStream.Close();
      oStream.Close();

      // This implicitly frees resources as well
      oCryptoAlgorithm.Clear();

      if(bEncryptString == true)
      {
         // Now in the case of encryption convert back to hex form again
	 // 2 bytes to two ascii characters pair
	 sbString.Append("{"); 
	 for(int i = 0; i < CryptoBytes.Length; i++)
	 {
            sbString.Append(CryptoBytes[i].ToString("X2"));
	 }
	 sbString.Append("}");
      }
      else
      {
	 sbString.Append(Encoding.ASCII.GetString(CryptoBytes));
      }

      return true;
   }
}
}
