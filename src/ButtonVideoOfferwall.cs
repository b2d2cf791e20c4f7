/*
 * A UIButton with no behaviour of its own.
 */
using UnityEngine;

public class ButtonVideoOfferwall : UIButton {
	
}
