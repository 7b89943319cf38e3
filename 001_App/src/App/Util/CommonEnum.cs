/*
 * Shared enumerations and constant groups: consumption and requirement categories, update,
 * transition and timer kinds, SNS provider name strings and consumable item ids.
 */
using UnityEngine;

namespace App.Util
{
    public class CommonEnum
    {
        public enum KeyType
        {
            ID = 0,
            Target
        }

        public enum Category
        {
            /// <summary>
            /// Empty is the zero default, so a Category field left unset, or a NeedConfirmMessage
            /// built without a type, reads as Empty.
            /// </summary>
            Empty = 0,
            Consumption_Peco,
            Consumption_Diamond,
            Consumption_GachaTicket,
            Consumption_RoomTicket,
            Consumption_IceBoxTicket,
            Consumption_MixerTicket,
            Consumption_RaraGachaTicket,
            Need_UserLv,
            SceanLoad_Update,
            Thumbnail_Room,
            Thumbnail_Avatar
        }

        public enum UpdateType
        {
            MyRoom    = 0
        }

        public enum TransitionActionType
        {
            None       = 0,
            ProfileOpen,
        }

        public enum TimerType
        {
            Empty = 0,
            CloseBannerCountInterval,
            OpenBannerCountInterval,
            CallBackPush,
            CoinRouteGachaFiver,
            CoinRouteGachaBanner,
        }

        // The SNS manager takes the provider as its name string.
        public static class Provider
        {
            public const string Facebook = "facebook";
            public const string Twitter = "twitter";
        }

        // Item ids of the user's consumables, as the gacha details read them.
        public static class UserConsumeType
        {
            /// <summary>
            /// These are plain ints rather than enum members, so they compare directly against item
            /// ids without a cast.
            /// </summary>
            public const int Ticket = 2;
            public const int RareTicket = 7;
        }
    }
}
