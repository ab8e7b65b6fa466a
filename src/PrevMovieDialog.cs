/*
 * Holds a serialized title label; its Start does nothing.
 */
using UnityEngine;

public class PrevMovieDialog : MonoBehaviour {

    [SerializeField] UILabel titleLB;

    void Start () {
	
	}
	
}
