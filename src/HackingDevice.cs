/*
 * When the device is picked up and has not been used yet, it swaps the player's arms for hands
 * holding the device and runs a timed hacking sequence that ends by opening the garage gate. While
 * the coroutine runs, player controls are off and the LevelManager flag isPlayerOpeningGarageLock
 * stays true. isOPend is set only after the gate animation starts, so calls to PickUpItem after
 * that do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class HackingDevice : MonoBehaviour
{
    public bool isOPend;
    public void PickUpItem()
    {
        if(!isOPend)
        {
            // Selects weapon slot 0 locally before the arms are hidden, so the sequence starts
            // from that selection.
            Singleton<ReferanceManager>.Instance.playerWeapon.GetComponent<PlayerWeapons>().selectWeaponLocal(0);
            Singleton<ReferanceManager>.Instance.playerArms.SetActive(false);
            Singleton<ReferanceManager>.Instance.handsWithHackingDevice.SetActive(true);
            StartCoroutine(StartHacking());
        }

    }
    private IEnumerator StartHacking()
    {
        Singleton<LevelManager>.Instance.isPlayerOpeningGarageLock = true;
        Singleton<ReferanceManager>.Instance.playerControles.SetActive(false);
        yield return new WaitForSeconds(1);
        Singleton<ReferanceManager>.Instance.NumbersSound.Play();
        Singleton<ReferanceManager>.Instance.HackingDevice.GetComponent<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Singleton<ReferanceManager>.Instance.hackingDeviceTextures[1]);
        Singleton<ReferanceManager>.Instance.HackedDevice.transform.GetChild(0).gameObject.SetActive(true);
        // Each pass shows sprite i % 3 (0, 1, 2, 0, …). There are 270 passes, each waiting at
        // least 0.01 s, so the display lasts about 2.7 s or longer at low frame rates.
        for (int i = 0; i < 270; i++)
        {
            Singleton<ReferanceManager>.Instance.HackedDevice.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Singleton<ReferanceManager>.Instance.HackedDeviceTextire[i % 3];
            yield return new WaitForSeconds(0.01f);

        }
        Singleton<ReferanceManager>.Instance.NumbersSound.Stop();
        
        Singleton<ReferanceManager>.Instance.BeepSound.Play();
        Singleton<ReferanceManager>.Instance.HackingDevice.GetComponent<SkinnedMeshRenderer>().material.SetTexture("_MainTex", Singleton<ReferanceManager>.Instance.hackingDeviceTextures[2]);
        yield return new WaitForSeconds(1);
        Singleton<ReferanceManager>.Instance.playerControles.SetActive(true);
        Singleton<ReferanceManager>.Instance.GarageGateSound.Play();
        Singleton<ReferanceManager>.Instance.garageGate.GetComponent<Animator>().Play("OpenGarageGate");
        Singleton<ReferanceManager>.Instance.handsWithHackingDevice.SetActive(false);
        Singleton<ReferanceManager>.Instance.playerArms.SetActive(true);
        isOPend = true;
        // Disables the SphereCollider on the hacked device's parent once the gate is open.
        Singleton<ReferanceManager>.Instance.HackedDevice.transform.parent.GetComponent<SphereCollider>().enabled = false;
        yield return new WaitForSeconds(1.5f);
        Singleton<ReferanceManager>.Instance.GarageGateSound.Stop();
        // Cleared only after the 1.5 s wait and after the gate sound has stopped.
        Singleton<LevelManager>.Instance.isPlayerOpeningGarageLock = false;

        yield break;
    }
}
