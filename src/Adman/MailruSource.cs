/*
 * Builds an ad request URL from a stat domain, a mobile or web slot path and the site, zone,
 * device and advertising ids, then loads it with a Loader. On success the response cookie is set
 * and the JSON body is parsed. The first preroll, postroll or midroll entry under "sections" gives
 * the sound source and duration, the largest companion banner, the click URL, the ad text and the
 * skip settings. The roll under "settings" gives the tracking events. Any exception thrown while
 * parsing is reported through Fail instead of Success.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;


namespace Adman
{
    public class MailruSource : AdmanSource
    {
        private static readonly string Tag = "MailruSource";
        private static readonly string Url = "http://" + AdmanConst.MailStatDomain;   
        
        public MailruSource(MonoBehaviour parent) : base(parent)
        {
        }

        /// <summary>
        /// Returns null when the key is absent; otherwise it reads the value's str field without
        /// checking the value's type.
        /// </summary>
        private string GetAsString(Dictionary<string, JSONObject> values, string key)
        {
            if (!values.ContainsKey(key))
            {
                return null;
            }
            return values[key].str;
        }

        /// <summary>
        /// An absent key gives false. A string value is parsed with bool.Parse, so text other than
        /// true or false throws; any other type falls back to the b field.
        /// </summary>
        private bool GetAsBool(Dictionary<string, JSONObject> values, string key)
        {
            if (!values.ContainsKey(key))
            {
                return false;
            }
            JSONObject obj = values[key];
            if (obj.type == JSONObject.Type.STRING)
            {
                return bool.Parse(obj.str);
            }
            return obj.b;
        }

        /// <summary>
        /// Returns -1 for an absent key or for a value that is neither a number nor a string.
        /// Numbers are truncated from i to int, and strings go through int.Parse, which throws on
        /// non-numeric text.
        /// </summary>
        private int GetAsInt(Dictionary<string, JSONObject> values, string key)
        {
            if (!values.ContainsKey(key))
            {
                return -1;
            }
            JSONObject obj = values[key];
            if (obj.type == JSONObject.Type.NUMBER)
            {
                return (int) obj.i;
            }
            if (obj.type == JSONObject.Type.STRING)
            {
                return int.Parse(obj.str);
            }
            return -1;
        }

        /// <summary>
        /// Walks every field of one statistics entry. Any numeric field becomes pValue whatever its
        /// key, while string fields set url, type or, for "pvalue", a parsed pValue.
        /// </summary>
        private void AddEvent(JSONObject element, AdmanStatData data)
        {
            double pValue = 0;
            string url = null;
            string type = null;
            for (int i = 0; i < element.keys.Count; i++)
            {
                if (element[i].type == JSONObject.Type.NUMBER)
                {
                    pValue = element[i].i;
                }
                else if (element[i].type == JSONObject.Type.STRING)
                {
                    if (element.keys[i].Equals("url"))
                    {
                        url = element[i].str;
                    }
                    else if (element.keys[i].Equals("type"))
                    {
                        type = element[i].str;
                    }
                    else if (element.keys[i].Equals("pvalue"))
                    {
                        pValue = Double.Parse(element[i].str);
                    }
                }
            }
            // A pValue of 25, 50 or 75 replaces type with the matching quartile constant, so
            // {"type":"x","pvalue":"50"} is appended as SecondQuartile. Other values keep the
            // given type, which stays null if the entry had none.
            if (pValue == 25)
            {
                type = AdmanStat.FirstQuartile;
            }
            else if (pValue == 50)
            {
                type = AdmanStat.SecondQuartile;
            }
            else if (pValue == 75)
            {
                type = AdmanStat.ThirdQuartile;
            }
            data.Append(type, url);
        }

        /// <summary>
        /// A missing field gives "-1", so a missing width or height parses to -1 in GetBannerData.
        /// Non-string fields are read through their i value.
        /// </summary>
        private string GetValueFromElement(JSONObject obj, string key)
        {
            JSONObject field = obj.GetField(key);
            if (field == null)
            {
                return "-1";
            }
            if (field.type == JSONObject.Type.STRING)
            {
                return field.str;
            }
            else
            {
                return field.i.ToString();
            }
        }

        private AdmanBannerData GetBannerData(Dictionary<string, JSONObject> values)
        {
            if (!values.ContainsKey("companionAds"))
            {
                return null;
            }
            int width;
            int height;
            int maxWidth = 0;
            int maxHeight = 0;
            string source = null;
            JSONObject companionAds = values["companionAds"];
            // Index 0 is skipped by the loop below, so the list needs at least two entries to
            // yield a banner.
            if (companionAds.Count == 0 || companionAds.Count == 1)
            {
                return null;
            }
            for (int i = 1; i < companionAds.Count; i++)
            {
                width = int.Parse(GetValueFromElement(companionAds[i], "width"));
                height = int.Parse(GetValueFromElement(companionAds[i], "height"));
                // Keeps the entry with the largest area, and ties keep the earlier one. For
                // 300x250 followed by 728x90, 75000 beats 65520, so the first entry wins. Since
                // the maximum starts at 0, an entry needs a positive product; if none has one, the
                // result has a null source and size 0x0.
                if (width*height > maxWidth*maxHeight)
                {
                    maxWidth = width;
                    maxHeight = height;
                    source = GetValueFromElement(companionAds[i], "staticResource");
                }
            }
            return new AdmanBannerData(source, maxWidth, maxHeight);
        }

        /// <summary>
        /// Tries preroll, then postroll, then midroll, and returns the first one present, or null
        /// if none is.
        /// </summary>
        private JSONObject GetRoll(JSONObject section)
        {
            JSONObject roll = section.GetField("preroll");
            if (roll == null)
            {
                roll = section.GetField("postroll");
            }
            if (roll == null)
            {
                roll = section.GetField("midroll");
            }
            return roll;
        }

        /// <summary>
        /// Returns null when there is no roll, the roll is empty or it has no statistics field.
        /// Otherwise each statistics entry is appended as one event.
        /// </summary>
        private AdmanStatData GetStatEvents(JSONObject settings)
        {
            JSONObject roll = GetRoll(settings);
            if (roll == null)
            {
                return null;
            }
            if (roll.Count == 0)
            {
                return null;
            }
            roll = roll.GetField("statistics");
            if (roll == null)
            {
                return null;
            }
            AdmanStatData data = new AdmanStatData();
            for (int i = 0; i < roll.Count; i++)
            {
                AddEvent(roll[i], data);
            }
            return data;
        }
        private AdmanData ParseJson(string text)
        {
            // Text without an opening brace gives null data, which Request still passes to
            // Success.
            if (text.IndexOf("{") < 0)
            {
                return null;
            }
            JSONObject response = new JSONObject(text, -2, false, false);
            JSONObject roll = GetRoll(response.GetField("sections"));
            if (roll.Count == 0)
            {
                return null;
            }
            // Only the first ad in the roll is used. Its fields are copied into a dictionary so
            // the GetAs helpers can look them up by key.
            roll = roll[0];
            Dictionary<string, JSONObject> values = new Dictionary<string, JSONObject>();
            for (int i = 0; i < roll.Count; i++)
            {
                values.Add(roll.keys[i], roll[i]);
            }
            AdmanSoundData sound = new AdmanSoundData(GetAsString(values, "src"), GetAsInt(values, "duration"));
            AdmanBannerData banner = GetBannerData(values);
            // The ad is dropped only when it has neither a sound source nor a banner source.
            if (sound.src == null && (banner == null || banner.src == null))
            {
                return null;
            }
            // The first argument is passed as null. The stat events come from the "settings"
            // section, not from the ad entry itself.
            return new AdmanData(null, GetAsString(values, "urlToNavigateOnClick"),
                GetAsString(values, "adText"), sound, banner, 
                GetStatEvents(response.GetField("settings")), new AdmanSettingsData(GetAsBool(values, "allowSkip"), GetAsInt(values, "skipTime")));
        }

        public override void Request(AdmanId id, UserId userId, string preview)
        {
            StringBuilder request = new StringBuilder();
            request.Append(Url);

            if (Application.isMobilePlatform)
            {
                request.Append(AdmanConst.MailruMobileSlot);
            }
            else
            {
                request.Append(AdmanConst.MailruWebSlot);
            }

            request.Append("?");
            request.Append("_SITEID=" + id.appId);
            if (id.zoneId.HasValue)
            {
                request.Append("&_SITEZONE=" + id.zoneId);
            }

            if (userId.deviceId != null)
            {
                request.Append("&device_id=" + userId.deviceId);
            }

            if (userId.deviceOsId != null)
            {
                request.Append("&android_id=" + userId.deviceOsId);
            }

            // advertising_id is appended unconditionally, unlike the device ids, which are skipped
            // when null.
            request.Append("&advertising_id=");
            request.Append(userId.advertisingId);

            if (preview != null)
            {
                request.Append("&preview=" + preview);
            }

            Loader loader = new Loader(parent);
            // SetCookie runs before parsing, so the cookie is stored even when the body then fails
            // to parse.
            loader.OnSuccess += delegate(WWW el)
            {
                SetCookie(el);
                try
                {
                    AdmanData data = ParseJson(el.text);
                    Success(data);
                }
                catch(Exception e)
                {
                    Fail(Tag + ", Request failed: " + e);
                }
            };
            // Loader failure messages are forwarded unchanged, without the Tag prefix that parse
            // errors get.
            loader.OnFail += delegate(string msg)
            {
                Fail(msg);            
            };
            loader.Get(request.ToString());
        }
    }
}
