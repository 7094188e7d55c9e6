/*
 * Holds one integer sequence number that other code sets and reads.
 */
using UnityEngine;

public class SequenceNumber : MonoBehaviour
{
	public int seq_num;

	public void setSeqNum(int val)
	{
		seq_num = val;
	}

	public int getSeqNum()
	{
		return seq_num;
	}
}
