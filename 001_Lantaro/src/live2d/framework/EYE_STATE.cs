/*
 * Blink phases after STATE_FIRST: not blinking, lids closing, closed, then opening.
 */
using UnityEngine;


namespace live2d.framework
{
	using Random = UnityEngine.Random;
	enum EYE_STATE
	{
		STATE_FIRST = 0,
		STATE_INTERVAL,		// 	まばたきしていない状態
		STATE_CLOSING,		//	まぶたが降りていく途中
		STATE_CLOSED,		// 	まぶたが下がっている状態
		STATE_OPENING	// 	まぶたが上がっていく途中
	}
}
