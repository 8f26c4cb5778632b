/*
 * Wraps Guid creation in one instance method, NewGuid.
 */
using System;

namespace ZallaRen.Utilities
{
  public interface IGuidGenerator
  {
    Guid NewGuid();
  }
}
