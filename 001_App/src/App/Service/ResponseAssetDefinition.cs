/*
 * Holds a response's asset definition array together with its interior room array.
 */
using Sy;
using App.Model.Interior;

namespace App.Service
{
	public class ResponseAssetDefinition 
	{
        public AssetDefinition[] list;
        public Room[] rooms;
	}
}
