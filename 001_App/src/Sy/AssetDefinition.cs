/*
 * Describes one downloadable asset, with properties mapped from JSON keys through JsonFx names,
 * and derives a versioned path for it: audio and raw assets get a fixed file extension, and every
 * other type gets the version appended after VersionSeparatorChar.
 */
using System;
using Sy.Util;
using JsonFx;

namespace Sy
{
    public class AssetDefinition
    {
        /// <summary>
        /// Public, static and mutable, so changing it alters the VersionedPath of every
        /// default-type asset.
        /// </summary>
        public static string VersionSeparatorChar = "?";

        [JsonName("path")]
        public string Path { get; set; }

        [JsonName("url")]
        public string Url { get; set; }

        [JsonName("version")]
        public int Version { get; set; }

        [JsonName("checksum")]
        public string Checksum { get; set; }

        [JsonName("size")]
        public long Size { get; set; }

        [JsonName("type")]
        public AssetType AssetType { get; set; }

        public string VersionedPath
        {
            get
            {
                // Only the default branch includes Version; e.g. Path "ui/icon" with Version 3
                // gives "ui/icon?3", while an Audio asset with the same Path gives "ui/icon.mp3"
                // whatever its version.
                switch (AssetType)
                {
                    case AssetType.Audio:
                        {
                            return Path + ".mp3";
                        }
                    case AssetType.Raw:
                        {
                            return Path + ".png";
                        }
                    default:
                        {
                            return Path + VersionSeparatorChar + Version;
                        }
                }
            }
        }


        //コンストラクタ
        public AssetDefinition()
        {
        }


        public AssetDefinition(string path, string url, int version, string checksum, long size, AssetType assetType)
        {
            this.Path = path;
            this.Url = url;
            this.Version = version;
            this.Checksum = checksum;
            this.Size = size;
            this.AssetType = assetType;
        }


        /// <summary>
        /// Includes the computed VersionedPath, so the output reflects the current separator.
        /// </summary>
        public override string ToString()
        {
            return String.Format(
                "[AssetDefinition: Path={0}, Url={1}, Version={2}, Checksum={3}, Size={4}, AssetType={5}, VersionedPath={6}]",
                Path, Url, Version, Checksum, Size, this.AssetType, this.VersionedPath);
        }
    }
}
