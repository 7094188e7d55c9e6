/*
 * Marker attribute for methods that native code calls back; the given type is discarded.
 */
using System;

/// <summary>
/// ネイティブから呼び出されるコールバックを示す属性
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : Attribute {
	public MonoPInvokeCallbackAttribute(Type type) {
	}
}
