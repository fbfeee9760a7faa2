/*
 * Plain classes that Newtonsoft.Json fills from a JSON object, with each JsonProperty attribute
 * naming the key a field reads, so field names can differ from keys such as "origin" or
 * "User-Agent"; the nested objects map onto QueryArgs, Files, FormData and Headers.
 */
using Newtonsoft.Json;

namespace Demo.Scripts
{
    public class HttpBinResponse
    {

		[JsonProperty("args")]
		public QueryArgs queryArgs;

		[JsonProperty("data")]
		public string data;

		[JsonProperty("files")]
		public Files files;

		[JsonProperty("form")]
		public FormData formData;

		[JsonProperty("headers")]
		public Headers headers;

		[JsonProperty("origin")]
		public string originIp;

		[JsonProperty("url")]
		public string url;
	}

	public class Files
	{

		[JsonProperty("file")]
        public string file;
	}

	public class QueryArgs
	{

		[JsonProperty("query1")]
		public string arg1;

		[JsonProperty("query2")]
		public string arg2;
	}

	public class FormData
	{
		
		[JsonProperty("form-data-field1")]
		public string arg1;

		[JsonProperty("form-data-field2")]
		public string arg2;

		public override string ToString ()
		{
			// Builds the JSON text by concatenation, so arg1 "a" with arg2 null gives
			// {"form-data-field1":"a","form-data-field2":""}.
			return "{\"form-data-field1\":\"" +  arg1 +"\",\"form-data-field2\":\"" + arg2 + "\"}";
		}
	}

	public class Headers
	{

		[JsonProperty("Host")]
		public string host;

		[JsonProperty("User-Agent")]
		public string userAgent;
	}

}
