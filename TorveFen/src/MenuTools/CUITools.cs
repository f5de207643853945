/*
 * Adds a TORRERO pull-down menu that runs the plugin commands. It works through late-bound COM
 * calls on the AutoCAD menu objects.
 */
using Application = Autodesk.AutoCAD.ApplicationServices.Application;

namespace MenuTools
{
    public static class CUITools
    {
        const string menuName = "TORRERO";

        //菜单项：显示名称，命令
        static readonly string[,] items =
        {
            { "自动识别打印框", "torrero_AutoInsertPrintBox" },
            { "插入打印框", "torrero_InsertPrintBox" },
            { "设置标题区域", "torrero_SetTitleArea" },
            { "批量打印", "torrero_PrintAll" },
            { "自选打印", "torrero_SelectPrint" },
            { "创建自定义图框", "torrero_CreateCustomFrame" },
            { "插入自定义图框", "torrero_InsertCustomFrame" },
            { "编辑自定义图框", "torrero_EditCustomFrame" },
            { "导出自定义图框", "torrero_ExportCustomFrame" },
            { "导入自定义图框", "torrero_ImportCustomFrame" },
        };

        /// <summary>
        /// 添加TORRERO下拉菜单；菜单已存在时不再重复添加
        /// </summary>
        public static void AddMenu()
        {
            dynamic menus = ((dynamic)Application.MenuGroups).Item(0).Menus;
            dynamic menu = null;
            // The loop does not break, so if several menus share the name, the last one found is
            // used.
            for (int i = 0; i < menus.Count; i++)
            {
                if (menus.Item(i).Name == menuName) menu = menus.Item(i);
            }
            if (menu == null)
            {
                // Items are filled in only when the menu is newly created, so an existing menu
                // keeps its current entries.
                menu = menus.Add(menuName);
                for (int i = 0; i < items.GetLength(0); i++)
                {
                    // Each macro begins with two Ctrl+C characters, which cancel any running
                    // command, and ends with a space that submits the command name. Inserting at
                    // menu.Count appends the item.
                    menu.AddMenuItem(menu.Count, items[i, 0], "\u0003\u0003" + items[i, 1] + " ");
                }
            }
            // A menu that exists but was taken off the menu bar is put back at the end of the bar.
            if (!menu.OnMenuBar)
            {
                menu.InsertInMenuBar(((dynamic)Application.MenuBar).Count);
            }
        }
    }
}
