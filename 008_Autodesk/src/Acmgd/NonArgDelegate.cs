/*
 * Internal callback type that takes no parameters and returns no value.
 */
namespace Acmgd;

internal delegate void NonArgDelegate();
