/*
 * Stores one version string under the AssetReload key prefix; IsSameVersion is false for a null or
 * empty server version or when nothing is stored.
 */
namespace App.Prefs
{
	public class AssetReload : Abstract<AssetReload>
	{
		protected const string KEY_NAME = "version";


		
		public AssetReload() : base() {
		}


		public bool IsSameVersion(string serverVersion) {
			return (
				!string.IsNullOrEmpty( serverVersion ) &&
				this.Has( KEY_NAME ) &&
				serverVersion == this.GetString( KEY_NAME )
			);
		}

		public void Set(string value) {
			this.SetString( KEY_NAME, value );
		}

		protected override string GetNs() {
			return "AssetReload";
		}
	}
}
