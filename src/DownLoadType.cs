/*
 * Image download kinds as ints, where IMG_PRODUCT is zero and IMG_MARK is one.
 */
using UnityEngine;

public enum DownLoadType
{
	IMG_PRODUCT = 0,
	IMG_MARK,
}
