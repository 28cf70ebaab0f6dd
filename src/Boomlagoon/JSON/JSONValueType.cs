/*
 * Tags which of the six JSON value kinds a parsed value holds.
 */
using System;

namespace Boomlagoon.JSON {
	public enum JSONValueType {
		String,
		Number,
		Object,
		Array,
		Boolean,
		Null
	}
}
