/*
 * Declares a void callback delegate that takes a single object of any type.
 */
using System;

public delegate void CRUDOnChange(System.Object after);
