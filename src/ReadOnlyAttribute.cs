/*
 * Declares a marker attribute with no members; it does nothing unless other code checks for it.
 */
using System;

public class ReadOnlyAttribute : Attribute
{
}
