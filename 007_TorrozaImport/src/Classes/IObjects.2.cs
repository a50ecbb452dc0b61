/*
 * Declares the result members shared by imports: error and warning lists, plus read-only flags for
 * whether each has entries.
 */
using System;
using System.Collections.Generic;

using Torroza.Import.Models;

using Torroza.Models;
using Torroza.Models.Routes;
using Torroza.Models.Reads;

namespace Torroza.Import.Classes
{
    public interface IObjects
	{
        List<Error> Errors { get; set; }
        List<Error> Warnings { get; set; }

		Boolean HasErrors { get; }
		Boolean HasWarnings { get; }

    }
}
