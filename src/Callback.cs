/*
 * The handler shapes of the Messenger event bus: no argument, or one to three arguments. The
 * parameters are contravariant, so a handler written for a base type (for example object) also
 * stands for a handler of any class derived from it, and hears broadcasts sent with the derived
 * type.
 */
public delegate void Callback();
public delegate void Callback<in T>(T arg1);
public delegate void Callback<in T, in U>(T arg1, U arg2);
public delegate void Callback<in T, in U, in V>(T arg1, U arg2, V arg3);
