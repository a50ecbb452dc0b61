/*
 * Declares the per-import state every settings type carries: source path, import type, read lines,
 * flagged record numbers and a result holder.
 */
using System;
using System.Collections.Generic;

using Torroza.Database.Local;

namespace Torroza.Import.Classes
{
	public interface ISettings : IDisposable
	{
		List<Int32> RecordNumbersWithWarnings { get; set; }
		List<Int32> RecordNumbersWithErrors { get; set; }
		List<String> Lines { get; set; }
		IObjects Objects { get; set; }
		String FilePath { get; set; }
		ImportTypes ImportType { get; set; }
	}
}
