/*
 * Links a read to a parameter with a string value and alarm info; Dispose clears only the read
 * link.
 */
using AT.Models;
using AT.Models.Parameters;
using AT.Models.Reads;
using Torroza.Models.Reads;

namespace Torroza.Import.Models
{
	class ReadParameter: IReadParameter
	{
		public IRead Read { get; set; }

		public IParameter Parameter { get; set; }

		public string Value { get; set; }

		public object AlarmInfo { get; set; }

	    public void Dispose()
	    {
	        Read = null;
	    }
	}
}
