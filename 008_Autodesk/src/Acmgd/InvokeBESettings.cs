/*
 * Public callback type that takes no arguments and returns nothing.
 */
namespace Acmgd;

public delegate void InvokeBESettings();
