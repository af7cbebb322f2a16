/*
 * Groups several navigable sections of a screen and moves focus between them and their elements.
 * The current section index is the shared state. ToSection and SetFocusIndex unfocus the old
 * section, set the new index and element, and focus the new one. NextSection and PerviousSection
 * search for the next acceptable section under the looping, same-row, empty-section and
 * disabled-section rules. Element moves and confirm go to the current section, cancel asks the
 * screen to exit the group, and Init must run after the screen is bound so each section learns its
 * group.
 */
using System;
using UnityEngine;

public class UINavigableSectionGroup : MonoBehaviour, INavigable
{
	#region UI

	/// <summary>
	// UI界面
	/// </summary>
	public UINavigableScreen screen;

	/// <summary>
	// 构成这个区域的列表
	/// </summary>
	public UINavigableSection[] sections;

	/// <summary>
	// 当前焦点所在的列表
	/// </summary>
	public int currentSectionIndex;

	/// <summary>
	// 当前焦点所在的列表
	/// </summary>
	public UINavigableSection currentSection
	{
		get
		{
			if (!IsValidSectionIndex(currentSectionIndex))
				return null;
			return sections[currentSectionIndex];
		}
	}

	/// <summary>
	// 焦点所在的列表索引
	/// </summary>
	public int CurrentSectionIndex
	{
		get
		{
			return currentSectionIndex;
		}
	}

	/// <summary>
	// 是否允许空列表取得焦点，默认是不允许的
	/// </summary>
	public bool enableEmptySection = false;

	/// <summary>
	// 是否允许与上次成为当前列表
	/// </summary>
	public bool disableSameSection = false;

	/// <summary>
	// 是否允许循环选择列表
	/// </summary>
	public bool loopInSection = false;

	/// <summary>
	// 每次开始新列表产生焦点时是否复位元素索引
	/// </summary>
	public bool resetElementWhenFocus = true;

	/// <summary>
	// 列表之间变化时是否要求行不变
	/// </summary>
	public bool keepSameRow = true;

	public bool switchSectionByLeftRightKey = true;

	#endregion

	public event Action<bool> onFocused;

	public event Action<int, int, int, int> OnSectionChanged;

	public event Action<int, int> aboutToChangeSection;

	public void SetFocus(bool focus)
	{
		// With reset on, focus always lands on element 0; otherwise it reuses the current
		// section's selection, and nothing happens when the current index is out of range.
		if (resetElementWhenFocus)
		{
			SetFocus(focus, 0);
		}
		else if (IsValidSectionIndex(currentSectionIndex))
		{
			SetFocus(focus, sections[currentSectionIndex].SelectionIndex);
		}
	}

	private int GetFatherSectionIndex(UINavigableSection currentSection)
	{
		// Returns the given section's position in the array, or -1 when it is null or not a
		// member.
		if (currentSection == null)
		{
			return -1;
		}
		for (int i = 0; i < sections.Length; i++)
		{
			if (sections[i] == currentSection)
			{
				return i;
			}
		}
		return -1;
	}

	public void SetFocus(bool focus, int elementIndex)
	{
		// Focus true moves focus into the current section at elementIndex; focus false sets the
		// element silently and then unfocuses the section. onFocused fires in both cases.
		SetElementFocus(currentSectionIndex, elementIndex, focus);
		if (onFocused != null)
		{
			onFocused(focus);
		}
	}

	public bool IsSwitchSectionByLeftRightKey()
	{
		return switchSectionByLeftRightKey;
	}

	public bool ToSection(int sectionIndex)
	{
		return ToSection(sectionIndex, 0);
	}

	/// <summary>
	// 移动到一个列表
	/// </summary>
	public bool ToSection(int sectionIndex, int elementIndex)
	{
		// The old position is read before focus moves so that OnSectionChanged can report both
		// ends.
		if (!IsValidSectionIndex(sectionIndex))
			return false;

		int oldSectionIndex = this.currentSectionIndex;
		int oldElementIndex = this.sections[this.currentSectionIndex].SelectionIndex;

		// Order matters: the old section loses focus before the index changes, so the unfocus
		// reaches the right section.
		SetFocus(currentSectionIndex, false);
		this.currentSectionIndex = sectionIndex;
		sections[currentSectionIndex].SelectionIndex = elementIndex;
		SetFocus(currentSectionIndex, true);

		if (OnSectionChanged != null)
		{
			OnSectionChanged(oldSectionIndex, oldElementIndex, this.currentSectionIndex, sections[currentSectionIndex].SelectionIndex);
		}
		return true;
	}

	/// <summary>
	// 移动到下一列表
	/// </summary>
	public virtual bool NextSection()
	{
		// With zero or one section there is nowhere to move.
		if (sections.Length <= 1)
			return false;

		// 沿用过去的焦点行数
		int equalIndex = sections[currentSectionIndex].SelectionIndex;
		int oldIndex = currentSectionIndex;
		int newIndex = -1;

		int tryIndex = currentSectionIndex;
		// Each section is tried at most once. Example with 3 sections at index 2 and loopInSection
		// on: tryIndex wraps to -1, then becomes 0; with looping off, the search stops and returns
		// false.
		for (int i = 0; i < sections.Length; i++)
		{
			// 是否已经到最后了
			if (tryIndex >= sections.Length - 1)
			{
				//从头开始, 循环查找
				if (!loopInSection)
					return false;
				else
					tryIndex = -1;
			}

			++tryIndex;
			// With both flags set, a section is skipped when its element in the same row is the
			// element already focused.
			if (disableSameSection)
			{
				if (keepSameRow)
				{
					if (sections[tryIndex].HasElement(equalIndex) && (sections[tryIndex].elements [equalIndex] == currentSection.currentElement))
					{
						continue;
					}
				}
			}


			if (!sections[tryIndex].IsEnabled())
			{
				continue;
			}

			//切換前event
			if (aboutToChangeSection != null)
			{
				// Fires for every enabled candidate, including ones the row or empty check then
				// rejects.
				aboutToChangeSection(oldIndex, tryIndex);
			}

			if (keepSameRow)
			{
				// With keepSameRow, a section is accepted only if HasElement reports an element at
				// the current row index, unless empty sections are allowed; without it,
				// HasElements is the test.
				if (enableEmptySection || sections[tryIndex].HasElement(equalIndex))
				{
					newIndex = tryIndex;
					break;
				}
			}
			else
			{
				if (enableEmptySection || sections[tryIndex].HasElements)
				{
					newIndex = tryIndex;
					break;
				}
			}
		}

		// If no section qualified, newIndex stays -1 and ToSection returns false without moving
		// focus.
		return ToSection(newIndex, equalIndex);
	}

	/// <summary>
	// 移动到上一列表
	/// </summary>
	public virtual bool PerviousSection()
	{
		if (sections.Length <= 1)
			return false;

		// 沿用过去的焦点行数
		int equalIndex = sections[currentSectionIndex].SelectionIndex;
		int oldIndex = currentSectionIndex;
		int newIndex = -1;

		int tryIndex = currentSectionIndex;
		for (int i = 0; i < sections.Length; i++)
		{
			// 是否已经到最前了
			if (tryIndex <= 0)
			{
				// Mirror of NextSection: at index 0 with looping on, tryIndex becomes Length and
				// the decrement lands on the last section.
				if (!loopInSection)
					return false;
				else
					tryIndex = sections.Length;
			}

			--tryIndex;
			if (disableSameSection)
			{
				if (keepSameRow)
				{
					if (sections[tryIndex].HasElement(equalIndex) && (sections[tryIndex].elements [equalIndex] == currentSection.currentElement))
					{
						continue;
					}
				}
			}


			if (!sections[tryIndex].IsEnabled())
			{
				continue;
			}

			//切換前event
			if (aboutToChangeSection != null)
			{
				aboutToChangeSection(oldIndex, tryIndex);
			}

			if (keepSameRow)
			{
				if (enableEmptySection || sections[tryIndex].HasElement(equalIndex))
				{
					newIndex = tryIndex;
					break;
				}
			}
			else
			{
				if (enableEmptySection || sections[tryIndex].HasElements)
				{
					newIndex = tryIndex;
					break;
				}
			}
		}

		return ToSection(newIndex, equalIndex);
	}

	/// <summary>
	// 移动到当列表的下一元素
	/// </summary>
	public virtual bool NextElement()
	{
		UINavigableSection section = currentSection;
		if (section == null)
			return false;
		return section.NextElement();
	}

	/// <summary>
	// 移动到当列表的上一元素
	/// </summary>
	public virtual bool PreviousElement()
	{
		UINavigableSection section = currentSection;
		if (section == null)
			return false;
		return section.PreviousElement();
	}

	/// <summary>
	// 对当前元素按下确定
	/// </summary>
	public virtual bool Confirm()
	{
		UINavigableSection section = currentSection;
		if (section == null)
			return false;
		return section.Confirm();
	}

	/// <summary>
	// 对当前元素按下取消
	/// </summary>
	public virtual bool Cancel()
	{
		if (screen == null)
			return false;
		// Cancel never touches the current section; leaving the group is up to the screen.
		bool result = screen.ExitGroup();
		return result;
	}

	private void SetFocus(int index, bool focus)
	{
		// Invalid indexes and null array entries are ignored without error.
		if (!IsValidSectionIndex(index))
			return;

		UINavigableSection section = sections[index];
		if (section == null)
			return;

		//这里是为了解决 由于SetFocus里有play sound动画的功能，导致“关灯”操作时，这个动画功能
		//依然生效，虽然灯是关上的，但是只要该界面上有相应控制按钮，有声音动画产生。只能选择
		//在外面做了一个层控制。也就是说如果当前界面没有打开，那么就不会有声音开启关闭的功能相应了
		if (section.gameObject.activeSelf)
			section.OnFocused(focus);
	}

	//为了设置UINavigableSectionGroup组内焦点选项
	public void SetFocusIndex(int index)
	{
		// The target section's own current selection becomes the element.
		SetFocusIndex(index, sections[index].SelectionIndex);
	}

	public void SetFocusIndex(int sectionIndex, int elementIndex)
	{
		SetFocusIndex(sectionIndex, elementIndex, true);
	}

	private void SetFocusIndex(int sectionIndex, int elementIndex, bool focusEvent)
	{
		if (sections.Length <= 0 || sectionIndex > sections.Length - 1)
		{
			return;
		}
		// Focus calls bracket the index change: the old section is unfocused first, then the new
		// one is focused.
		if (focusEvent)
		{
			SetFocus(currentSectionIndex, false);
		}
		currentSectionIndex = sectionIndex;
		sections[currentSectionIndex].SelectionIndex = elementIndex;
		if (focusEvent)
		{
			SetFocus(currentSectionIndex, true);
		}
	}

	/// <summary>
	/// With focus false, SetFocusIndex skips both focus calls, so the section is unfocused
	/// separately afterwards.
	/// </summary>
	private void SetElementFocus(int sectionIndex, int elementIndex, bool focus)
	{
		if (sections.Length <= 0 || sectionIndex > sections.Length - 1)
		{
			return;
		}

		SetFocusIndex(sectionIndex, elementIndex, focus);
		if (!focus)
		{
			SetFocus(sectionIndex, false);
		}
	}

	#region 实现特别的接口
	/// <summary>
	// 获得一共有多少列表
	/// </summary>
	public int Count
	{
		get
		{
			// Count and SectionCount give the same value, 0 when sections is unset.
			if (sections == null)
				return 0;
			return sections.Length;
		}
	}

	/// <summary>
	// 获得一个列表
	/// </summary>
	public UINavigableSection GetSection(int sectionIndex)
	{
		if (!IsValidSectionIndex(sectionIndex))
			return null;
		return sections[sectionIndex];
	}
	#endregion

	#region 实现INavigable
	/// <summary>
	// 属于哪个UI
	/// </summary>
	public UINavigableScreen NaviScreen
	{
		get { return screen; }
		set { screen = value;}
	}

	/// <summary>
	// 初始化，在绑定完Screen时调用
	/// </summary>
	public void Init()
	{
		if (sections == null)
			return;

		// Null entries are skipped, and each remaining section gets this group set before its own
		// Init runs.
		for (int i = 0; i < sections.Length; ++i)
		{
			UINavigableSection section = sections[i];
			if (section == null)
				continue;
			section.Group = this;
			section.Init();
		}
	}

	/// <summary>
	/// 指定列表，元素取得焦点
	/// </summary>
	public bool TouchToSection(int sectionIndex, int elementIndex)
	{
		if (!IsValidSectionIndex(sectionIndex))
			return false;

		// Touch focus sets the index directly, without unfocusing the old section or raising
		// OnSectionChanged, and leaves the element choice to the section.
		currentSectionIndex = sectionIndex;
		return sections [currentSectionIndex].TouchToElement(elementIndex);
	}

	#endregion

	public int FindSection(UINavigableSection section)
	{
		// Same search as GetFatherSectionIndex: the section's index or -1, and also -1 when
		// sections is unset.
		int result = -1;
		if (sections == null)
			return result;

		for (int i = 0; i < sections.Length; ++i)
		{
			if (sections[i] == section)
				return i;
		}

		return result;
	}

	/// <summary>
	/// Valid indexes run from 0 to SectionCount - 1; with no sections array, every index is
	/// invalid.
	/// </summary>
	private bool IsValidSectionIndex(int sectionIndex)
	{
		//for crash issue
		if (sectionIndex < 0 || sectionIndex > SectionCount - 1)
		{
			return false;
		}
		return true;
	}

	public int SectionCount
	{
		get
		{
			if (sections == null)
				return 0;
			return sections.Length;
		}
	}

}
