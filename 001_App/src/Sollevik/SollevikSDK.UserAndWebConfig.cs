/*
 * Plain data classes that JsonFx maps to and from JSON through their JsonName attributes:
 * terms-acceptance flags with revision numbers, a user profile, a user's social-network link with
 * its credentials, and web configuration values. Each class has an empty public constructor and
 * public settable properties, so a serializer can create an instance and fill it. UserSNS holds
 * its credential in two forms, a raw dictionary and a typed Credential object, and its token
 * accessors read only the typed one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using JsonFx;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Runtime.InteropServices;

namespace Sollevik
{
    /// <summary>
    /// Acceptance state for each agreement, with one boolean flag and one integer revision per
    /// agreement.
    /// </summary>
    public class Terms
    {
        public Terms(){}

        [JsonName("app")]         public bool         App { get ; set ; }
        [JsonName("tradelaw")]    public bool    Tradelaw { get ; set ; }
        [JsonName("currency")]    public bool    Currency { get ; set ; }
        [JsonName("privacypolicy")]    public bool    Privacypolicy { get ; set ; }

        /// <summary>
        /// Revision numbers sit beside the flags, so the JSON can record both whether an agreement
        /// was accepted and which revision it was.
        /// </summary>
        [JsonName("usepolicy_rev")] public int UsepolicyRev { get ; set ; }
        [JsonName("tradelaw_rev")]  public int TradelawRev  { get ; set ; }
        [JsonName("currency_rev")]  public int CurrencyRev  { get ; set ; }
        [JsonName("privacypolicy_rev")]  public int PrivacypolicyRev  { get ; set ; }
    }

    /// <summary>
    /// Profile fields of one user, all kept as strings, including the birthday and the codes.
    /// </summary>
    public class User {
        public User(){}

        [JsonName("guid")]         public string Guid { get ; set ; }
        [JsonName("address")]      public string    Address  { get ; set ; }
        [JsonName("bio")]          public string          Bio  { get ; set ; }
        [JsonName("birthday")]     public string     Birthday  { get ; set ; }
        [JsonName("blood_type")]   public string    BloodType  { get ; set ; }
        [JsonName("city_code")]    public string    CityCode  { get ; set ; }
        [JsonName("cover_image")]  public string    CoverImage  { get ; set ; }
        [JsonName("email")]        public string        Email  { get ; set ; }
        [JsonName("first_name")]   public string   FirstName  { get ; set ; }
        [JsonName("gender")]       public string       Gender  { get ; set ; }
        [JsonName("icon_image")]   public string    IconImage  { get ; set ; }
        [JsonName("last_name")]    public string    LastName  { get ; set ; }
        [JsonName("locale")]       public string       Locale  { get ; set ; }
        [JsonName("nickname")]     public string     Nickname  { get ; set ; }
        [JsonName("timezone")]     public string     TimeZone  { get ; set ; }
        [JsonName("website")]      public string      Website  { get ; set ; }
    }

    public class UserSNS
    {
        public UserSNS(){}

        [JsonName("guid")]         public string          Guid { get ; set ; }
        [JsonName("provider")]     public string      Provider { get ; set ; }
        [JsonName("external_uid")] public string   ExternalUid { get ; set ; }
        [JsonName("nickname")]     public string      Nickname { get ; set ; }
        /// <summary>
        /// Profile and Credential hold the nested JSON objects untyped, as key-to-value
        /// dictionaries.
        /// </summary>
        [JsonName("profile")]      public Dictionary<string,object>
                                                       Profile { get ; set ; }
        [JsonName("credential")]   public Dictionary<string,object>
                                                    Credential { get ; set ; }

        /// <summary>
        /// Typed form of the credential. It carries no JsonName attribute, and the token methods
        /// below read only this object, never the Credential dictionary.
        /// </summary>
        public UserSNSModel.Credential  CredentialsObj { get ; set ; }

        /// <summary>
        /// CredentialsObj must be set before this call. Only a null Token counts as invalid, so an
        /// empty string still passes.
        /// </summary>
        public bool HasValidToken()
        {
            return !(CredentialsObj.Token == null);
        }
        public string getToken()
        {
            return CredentialsObj.Token;
        }
        /// <summary>
        /// Returns Secret as stored, which may be null even when a token is present.
        /// </summary>
        public string getTokenSecret()
        {
            return CredentialsObj.Secret;
        }
    }
}

namespace Sollevik.UserSNSModel
{
    /// <summary>
    /// Token and secret pair for an external provider, mapped from the "token" and "secret" keys.
    /// </summary>
    public class Credential
    {
        public Credential(){}

        [JsonName("token")]   public string Token { get ; set ; }
        [JsonName("secret")]  public string Secret { get ; set ; }
    }
}

namespace Sollevik
{
    public class WebConfig
    {
        public WebConfig(){}

        /// <summary>
        /// Unlike the other properties, Region has no JsonName attribute giving it an explicit JSON
        /// key.
        /// </summary>
        public string Region { get ; set ; }

        [JsonName("platform")]    public string Platform { get ; set ; }
        [JsonName("store")]       public string    Store { get ; set ; }
        [JsonName("sdkRevision")]    public string SdkRevision { get ; set ; }
        [JsonName("uiid")]        public string    Uiid { get ; set ; }
    }
}
