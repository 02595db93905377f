/*
 * On OnCheat, marks every level of the current package as passed and destroys its object.
 */
using System.Security.Cryptography;
using UnityEngine;


public class Unlocker : MonoBehaviour {
    protected void OnCheat() {
        App.CurrentPackage.PassedLevel = App.CurrentPackage.levels.Length - 1;
        Destroy(gameObject);
    }
}
