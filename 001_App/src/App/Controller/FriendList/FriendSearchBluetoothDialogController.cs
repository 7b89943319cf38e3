/*
 * Exchanges user ids with nearby devices over Bluetooth LE and lists the matching users. On load
 * the dialog advertises a readable characteristic holding the own uid. A reconnect opens a
 * scanning alert and starts Scan, which connects to each discovered device and reads its uid.
 * Scanning stops when every device has been read, the timeout passes or the alert is closed, and
 * the collected uids are then looked up through FriendListService. Unload and destroy stop
 * scanning and advertising and remove the created service.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using App.Model;
using App.Model.FriendList;
using App.Util;
using App.View.Common;

namespace App.Controller.FriendList
{
    using Friend = App.Model.FriendList.Friend;

    public class FriendSearchBluetoothDialogController : FriendListBaseDialogController
    {
        private const string SERVICE_UUID = "1851";
        private const string CHARACTERISTIC_UUID = "2AFA";
        /// <summary>
        /// Uids read during the current scan, without duplicates; cleared when each scan starts.
        /// </summary>
        private List<string> uids = new List<string>();

        private const string PERIPHERAL_NAME = "device";

        [SerializeField]
        private AlertDialogController alertDialog;

        [SerializeField] private GameObject howto;

        /// <summary>
        /// Seconds Scan waits before treating the search as having found nobody.
        /// </summary>
        [SerializeField] protected float timeoutSec = 15f;

        private BluetoothDeviceScript bluetoothDeviceScript;

        // スキャン中かどうか
        private bool isScanning;

        // 接続デバイス数
        private int deviceCount;

		private AlertDialogController cachedAlertDialog;

        public override IEnumerator OnLoad(ControllerRequest request)
        {
	        // The script reference is cleared on unload, so the help panel and an empty list are
	        // reset on the first load and on each load after an unload.
	        if (bluetoothDeviceScript == null)
		    {
		        howto.SetActive(true);
		        Dispatcher.Set("List", new List<Friend>());
		        Dispatcher.Notify();
		    }

            bluetoothDeviceScript = request.Get<BluetoothDeviceScript>("BluetoothDeviceScript");

            PreparePeripheral();

            yield break;
        }

        protected override IEnumerator OnUnloadAnimationCompleted()
        {
            // The base completion is started but not awaited, so the teardown below runs right
            // away.
            StartCoroutine(base.OnUnloadAnimationCompleted());

            DeInitialize(null);

            cachedAlertDialog = null;
            bluetoothDeviceScript = null;
            yield break;
        }

        protected override IEnumerator InitializeList()
        {
            yield break;
        }

        protected override IEnumerator LoadList(int page, int perpage)
        {
            yield break;
        }

        // . スキャン
        private IEnumerator Scan()
        {
            uids.Clear();

            isScanning = true;

            StartCoroutine(ScanMonitoring());

            BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(new string[] { SERVICE_UUID }, OnScanFinish);

	        float time = 0f;
	        bool wasNotFound = false;

            // Ends when every device has been read, when ScanMonitoring sees the alert closed, or
            // on timeout; e.g. with timeoutSec 15, the search is dropped once 15 seconds of frame
            // time have added up.
            while (isScanning)
            {
                yield return new WaitForFixedUpdate();

	            time += Time.deltaTime;
	            if (time >= timeoutSec)
	            {
		            wasNotFound = true;
					isScanning = false;
		            howto.SetActive(true);
		            break;
	            }
            }

            BluetoothLEHardwareInterface.StopScan();

            // A cancel through the alert still looks up any uids already read; only a timeout
            // discards them.
            if (!wasNotFound && uids.Count > 0)
            {
                yield return StartCoroutine(service.RequestFriendSearchUids(uids));
                Dispatcher.Set("List", service.searchUidsList);
            }
            else
            {
                Dispatcher.Set("List", new List<Friend>());
            }

            Dispatcher.Notify();

			// Closes the scanning alert if the scan ended while it was still shown.
			if (cachedAlertDialog != null && cachedAlertDialog.gameObject.activeSelf)
			{
				Global.SceneManager.CloseDialog(cachedAlertDialog);
			}
        }

        private IEnumerator ScanMonitoring()
        {
			// With no cached alert there is nothing to watch; OnBluetoothReConnect caches the
			// alert before starting Scan.
			if (cachedAlertDialog == null)
				yield break;
			
            while (isScanning)
            {
                yield return new WaitForFixedUpdate();
                if (!cachedAlertDialog.gameObject.activeSelf)
                {
                    isScanning = false;
                    howto.SetActive(true);
                }
            }
        }

        private void DeInitialize(System.Action action)
        {
            BluetoothLEHardwareInterface.StopScan();
            BluetoothLEHardwareInterface.StopAdvertising(null);
            BluetoothLEHardwareInterface.RemoveCharacteristics();
            BluetoothLEHardwareInterface.RemoveServices();
        }

        private void OnScanFinish(string id, string name)
        {
            if (bluetoothDeviceScript == null || bluetoothDeviceScript.DiscoveredDeviceList == null)
            {
                return;
            }

            // Each call resets the pending count to the size of the discovered list and connects
            // to every listed device, so scanning lasts until each has reported a value.
            deviceCount = bluetoothDeviceScript.DiscoveredDeviceList.Count;

            foreach (string discoveredId in bluetoothDeviceScript.DiscoveredDeviceList)
            {
                BluetoothLEHardwareInterface.ConnectToPeripheral(discoveredId, OnConnectAction, OnServiceAction, OnCharacteristicAction);
            }
        }

        // ２段階目.コントローラーへの接続
        private void OnConnectAction(string device)
        {
        }

        // ３段階目.サービスデータの取得
        private void OnServiceAction(string device, string serviceUUID)
        {
        }

        // ４段階目.値の取得
        private void OnCharacteristicAction(string device, string serviceUUID, string characteristicUUID)
        {
            BluetoothLEHardwareInterface.ReadCharacteristic(device, SERVICE_UUID, CHARACTERISTIC_UUID,
                (characteristic, data) =>
                {
                    // Reads the first four bytes as an Int32 in platform byte order, matching how
                    // PreparePeripheral writes the own uid with BitConverter.
                    var uid = System.BitConverter.ToInt32(data, 0).ToString();
                    if (!uids.Contains(uid))
                    {
                        uids.Add(System.BitConverter.ToInt32(data, 0).ToString());
                    }

                    // The count drops even for a uid already seen, so each device read counts once
                    // toward ending the scan.
                    --deviceCount;
                    isScanning = deviceCount > 0;
                }
                );
        }

        private void PreparePeripheral()
        {
	        BluetoothLEHardwareInterface.PeripheralName(PERIPHERAL_NAME);

	        // キャラクタリスティックの作成
	        // １段階目。値の追加
	        byte[] bytes = System.BitConverter.GetBytes(Global.UserService.OwnUser.uid);
	        // The characteristic holds the own uid bytes and allows reads only; advertising starts
	        // once the service built on it has been created.
	        BluetoothLEHardwareInterface.CreateCharacteristic(CHARACTERISTIC_UUID,
		        BluetoothLEHardwareInterface.CBCharacteristicProperties.CBCharacteristicPropertyRead,
		        BluetoothLEHardwareInterface.CBAttributePermissions.CBAttributePermissionsReadable,
		        bytes, bytes.Length);

	        // ２段階目。１段階目の値を基にサービスを作成
	        BluetoothLEHardwareInterface.CreateService(SERVICE_UUID, true,
		        delegate(string val) { BluetoothLEHardwareInterface.StartAdvertising(null); });
        }

        private void OnBluetoothReConnect()
        {
            // A request made while a scan is running is ignored, so only one scan and one alert
            // are active at a time.
            if (isScanning)
            {
                return;
            }

            howto.SetActive(false);

            GameObject md = Global.SceneManager.InstantiateDialog(
                alertDialog.gameObject,
                ControllerRequest.Create(
                    "Text", Localization.instance.Get("FriendListScene_BluetoothDialog_Alert_Scanning"),
                    "ButtonText", Localization.instance.Get("Common_Button_Cancel"),
                    "ButtonType", ButtonBackground.Type.Cancel
                ));
			
            // Only the first alert instance is cached; unload clears the cache.
            if (cachedAlertDialog == null)
            {
				cachedAlertDialog = md.GetComponent<AlertDialogController>();
            }

            StartCoroutine(Scan());
        }

        private void OnDestroy()
        {
            DeInitialize(null);
        }
    }
}
