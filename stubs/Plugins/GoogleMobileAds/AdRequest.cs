// Stands in for the Google Mobile Ads runtime: an ad request and its builder.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        internal Gender gender;
        internal DateTime? birthday;
        internal bool childDirected;
        internal readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder SetGender(Gender gender) { request.gender = gender; return this; }
            public Builder SetBirthday(DateTime birthday) { request.birthday = birthday; return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { request.childDirected = tag; return this; }
            public Builder AddExtra(string key, string value) { request.extras[key] = value; return this; }
            /// <summary>
            /// Returns the builder's own request, where the Google Mobile Ads plug-in makes a new
            /// one.
            /// </summary>
            public AdRequest Build() { return request; }
        }
    }
}
