/*
 * Pairs a name with stored import mapping settings; Id starts at -1 and only code in this assembly
 * can change it.
 */
using GALMETRA.DataManagement.ImportData;
using Newtonsoft.Json;
using GALMETRA.DataManagement.Data;
using IOPath = System.IO.Path;
using System.IO;
using GALMETRA.Common;
using GALMETRA.DataManagement.Core.Data;

namespace GALMETRA.DataManagement.Core.Services
{
	public class ImportSettingsStore
	{
		public int Id { get; internal set; } = -1;
		public string Name { get; set; }
		public ImportMappingSettings Data { get; set; }
	}
}
