/*
 * Pairs a name with a byte array of data.
 */
using UnityEngine;

namespace Evlelia {
	public class FileDataInfo {
		public string name;
		public byte[] data;
	}
}
