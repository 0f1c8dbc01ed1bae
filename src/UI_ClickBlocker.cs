/*
 * Page type with no members of its own; it gets UI_Page's static instance, OpenPage and ClosePage
 * for its own object.
 */
using UnityEngine;

public class UI_ClickBlocker : UI_Page<UI_ClickBlocker>
{
}
