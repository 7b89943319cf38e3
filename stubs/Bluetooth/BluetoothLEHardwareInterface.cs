// Stand-in for the Bluetooth LE plug-in: this machine has no Bluetooth device, so initialising reports an error,
// scans find nothing and the other calls only log.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlike the plug-in, whose BluetoothDeviceScript is a MonoBehaviour on a GameObject that
/// Initialize creates, this is a plain object and nothing is added to the scene.
/// </summary>
public class BluetoothDeviceScript
{
	public List<string> DiscoveredDeviceList = new List<string>();
}

public static class BluetoothLEHardwareInterface
{
	public enum CBCharacteristicProperties
	{
		CBCharacteristicPropertyRead = 0x02,
	}

	public enum CBAttributePermissions
	{
		CBAttributePermissionsReadable = 0x01,
	}

	const string NoDevice = "Bluetooth LE is not available";

	static void Log(string call)
	{
		Debug.Log("BluetoothLEHardwareInterface." + call + ": " + NoDevice);
	}

	/// <summary>
	/// action, the plug-in's ready callback, is never called here.
	/// </summary>
	public static BluetoothDeviceScript Initialize(bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
	{
		Log("Initialize");
		if (errorAction != null) {
			errorAction(NoDevice);
		}
		return new BluetoothDeviceScript();
	}

	public static void FinishDeInitialize()
	{
		Log("FinishDeInitialize");
	}

	public static void ScanForPeripheralsWithServices(string[] serviceUUIDs, Action<string, string> action)
	{
		Log("ScanForPeripheralsWithServices");
	}

	public static void StopScan()
	{
		Log("StopScan");
	}

	public static void ConnectToPeripheral(string name, Action<string> connectAction, Action<string, string> serviceAction, Action<string, string, string> characteristicAction)
	{
		Log("ConnectToPeripheral");
	}

	public static void ReadCharacteristic(string name, string service, string characteristic, Action<string, byte[]> action)
	{
		Log("ReadCharacteristic");
	}

	public static void PeripheralName(string newName)
	{
		Log("PeripheralName");
	}

	public static void CreateCharacteristic(string uuid, CBCharacteristicProperties properties, CBAttributePermissions permissions, byte[] data, int length)
	{
		Log("CreateCharacteristic");
	}

	public static void CreateService(string uuid, bool primary, Action<string> action)
	{
		Log("CreateService");
	}

	public static void RemoveServices()
	{
		Log("RemoveServices");
	}

	public static void RemoveCharacteristics()
	{
		Log("RemoveCharacteristics");
	}

	public static void StartAdvertising(Action action)
	{
		Log("StartAdvertising");
	}

	public static void StopAdvertising(Action action)
	{
		Log("StopAdvertising");
	}
}
