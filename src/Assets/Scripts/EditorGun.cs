/*
 * Component that holds one inspector reference to a player GameObject and has no behaviour of its
 * own.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class EditorGun : MonoBehaviour
    {

        public GameObject oplayer;
    }
}
