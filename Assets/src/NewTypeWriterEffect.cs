/// <summary>
/// Reveals text step by step for a typewriter effect. Each GetNextText call advances an index and
/// returns the prefix up to it, passing over a bracketed tag in one step, and IsOver reports when
/// the end is reached.
/// </summary>
public class NewTypeWriterEffect
{
	string m_text;
	char[] m_chars;
	int m_charIndex = -1;
	
	public NewTypeWriterEffect()
	{
	}
	
	public void SetText(string text)
	{
		m_text = text;
		m_chars = m_text.ToCharArray();
		m_charIndex = -1;
	}

	public string GetNextText()
	{
		ToNext();
		
		string str = m_text.Substring(0, m_charIndex + 1);
		
		return str;
	}

	public string GetFullText()
	{
		return m_text;
	}
	
	#region 下一个文字
	void ToNext()
	{
		m_charIndex++;
		
		bool restrict = RestrictCharIndex();
		if(restrict)
			return;
		
		// From a '[' the index jumps one past the matching ']'. For example, "[ff]Hi" first
		// returns "[ff]H". An unclosed '[' is revealed as a single character.
		if( m_chars[m_charIndex] == '[' )
		{
			for( int i=m_charIndex+1; i<CharCount; i++ )
			{
				if( m_chars[i] == ']' )
				{
					m_charIndex = i + 1;
					
					RestrictCharIndex();
					
					break;
				}
			}
		}
	}
	#endregion

	#region 获取文字数量
	public int CharCount
	{
		get
		{
			return m_chars.Length;
		}
	}
	#endregion

	#region 判断是否走到头了
	public bool IsOver()
	{
		if( m_charIndex >= (CharCount-1) )
		{
			RestrictCharIndex();
			return true;
		}
		return false;
	}
	#endregion

	#region 限制坐标
	bool RestrictCharIndex()
	{
		// Clamps the index to the last character, so calls past the end keep returning the full
		// text; on empty text the index becomes -1 and the prefix is empty.
		if( m_charIndex > (CharCount - 1) )
		{
			m_charIndex = CharCount - 1;
			
			return true;
		}
		return false;
	}
	#endregion
}
