/// <summary>
/// Holder for a counter the game keeps in memory (currencies, exp, score, cash). encInt and
/// encUint read and write the same stored value.
/// </summary>
public class encryptionValue
{
	private long m_value;

	public encryptionValue(int value)
	{
		m_value = value;
	}

	public int encInt {
		get{
			return (int)m_value;
		}
		set{
			m_value = value;
		}
	}

	public uint encUint {
		get{
			return (uint)m_value;
		}
		set{
			m_value = value;
		}
	}
}
