/*
 * Plain classes that Newtonsoft.Json fills from the ad config response, each field bound by its
 * JsonProperty key. ManageAdsGame reads data.advertisement, keys each AdNetwork by nameAdNetwork
 * and splits each Priority string on commas to get the order in which networks are tried for each
 * ad type.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace MyLibs
{
    public class HttpBinResponse
    {
        [JsonProperty("meta")]
        public Meta meta;
        [JsonProperty("data")]
        public Data data;
    }
    public class Meta
    {
        [JsonProperty("success")]
        public int success;
        [JsonProperty("message")]
        public string message;
    }
    public class Data
    {
        [JsonProperty("advertisement")]
        public Advertisement advertisement;
    }
    public class Advertisement
    {
        [JsonProperty("priority")]
        public Priority priority;
        [JsonProperty("list_ad_network")]
        public AdNetwork[] adNetwork;

    }
    public class AdNetwork
    {
        [JsonProperty("ad_network")]
        public string nameAdNetwork;
        [JsonProperty("banner")]
        public string banner;
        [JsonProperty("interstitial")]
        public string interstitial;
		 [JsonProperty("native")]
        public string native;
        [JsonProperty("video")]
        public string video;

        /// <summary>
        /// Builds a text of all five fields, one per line, for the debug log.
        /// </summary>
        public string GetString()
        {
            return "nameAdNetwork = " + nameAdNetwork + "\nbanner = " + banner + "\ninterstitial = " + interstitial + "\nnative = " + native + "\nvideo = " + video + "\n";
        }
    }
    /// <summary>
    /// Each field is a comma-separated list of network names; an empty field splits into one empty
    /// entry, which the load methods treat as a cue to move to the next index.
    /// </summary>
    public class Priority
    {
        [JsonProperty("banner")]
        public string banner;
        [JsonProperty("interstitial")]
        public string interstitial;
        [JsonProperty("native")]
        public string native;
        [JsonProperty("video")]
        public string video;
    }
}
