/*
 * Two static string tables of five and four entries, each filled from A.f.cy.
 */
#define FREE_PUBLISH
using UnityEngine;

public class SFConstants : MonoBehaviour {

	public static string[] FontSetsArray = {
		A.f.cy(10053),
		A.f.cy(10090),
		A.f.cy(10127),
		A.f.cy(10164),
		A.f.cy(10187)
	};

    public static string[] fsArray = {
			A.f.cy(10212),
            A.f.cy(10402),
			A.f.cy(10455),
			A.f.cy(10508)
	};
}
