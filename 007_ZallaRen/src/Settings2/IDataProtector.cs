/*
 * Declares two byte-array transforms, Protect and Unprotect, with identical signatures.
 */
namespace ZallaRen.Settings2
{
  public interface IDataProtector
  {
    byte[] Protect(byte[] value);

    byte[] Unprotect(byte[] value);
  }
}
