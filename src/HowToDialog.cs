/*
 * Shows how-to pages, each one a GameObject in objs with a matching caption. When Pazzle's
 * tutorial flag is set on enable, it clears that flag and steps through the page list for the
 * selected course with Next. Otherwise a page is picked from the menu by button name. Hide decides
 * whether to go back to the menu or close the whole dialog.
 */
using UnityEngine;

public class HowToDialog : MonoBehaviour {

    [SerializeField] bool tutoFlag;
    [SerializeField] bool homeFlag;
    [SerializeField] int page;

    [SerializeField] int num;

    [SerializeField] GameObject[] objs;
    [SerializeField] UILabel lb;
    [SerializeField] GameObject menu, bottom;
    [SerializeField] GameObject nextBtn, closeBtn;

    [SerializeField] int[] courseHowTo;

    [SerializeField] int[] course1HowTo;
    [SerializeField] int[] course2HowTo;
    [SerializeField] int[] course3HowTo;
    [SerializeField] int[] course4HowTo;
    [SerializeField] int[] course5HowTo;

    public void OnEnable() {
        tutoFlag = Pazzle.Instance.tutoFlag;

        if (tutoFlag) {
            Pazzle.Instance.tutoFlag = false;
            menu.SetActive(false);
            closeBtn.SetActive(false);
            nextBtn.SetActive(true);
            // A course outside 0 to 4 leaves courseHowTo as it was before.
            switch (Pazzle.Instance.selectCourse) {
                case 0: courseHowTo = course1HowTo; break;
                case 1: courseHowTo = course2HowTo; break;
                case 2: courseHowTo = course3HowTo; break;
                case 3: courseHowTo = course4HowTo; break;
                case 4: courseHowTo = course5HowTo; break;
            }
            num = 0;
            page = courseHowTo[num];
            Show();
        }
    }

    void Show() {
        objs[page].SetActive(true);

        switch (page) {
            case 0: lb.text = "パネル内に全てのピースを\n配置するとクリアです。"; break;
            case 1: lb.text = "ピースをタップしたあと、リングを\nつかむと回転できます。"; break;
            case 2: lb.text = "ピースをタップしたあと、リングを\nタテ・ヨコになぞると反転できます。\n※このピースは回転できません！"; break;
            case 3: lb.text = "ピースをタップした後、\nリングをつかむと回転\nタテ・ヨコになぞると反転できます。"; break;
            case 4: lb.text = "★マークのあるパネルは色を\n組み合わせて★マークと同じ色を作らないと\n配置したことにはなりません。"; break;
            case 5: lb.text = "ヒントボタンをタップすると\n動画広告を見る、またはヒントアイテムを\n消費してヒントを見ることができます。"; break;
            case 6: lb.text = "やり直しボタンをタップすると\n配置しているピースを元の位置に\nもどすことができます。"; break;
            // Page 7 has no caption and swaps the Next button for Close.
            case 7: lb.text = string.Empty; closeBtn.SetActive(true); nextBtn.SetActive(false); break;
        }
    }

    public void HomeSelectShow() {
        homeFlag = true;
        SelectShow();
    }

    public void SelectShow() {
        menu.SetActive(false);
        // The pressed button's name is parsed as the page index, so menu buttons must be named
        // "0", "1" and so on; any other name throws.
        page = int.Parse(UIButton.current.name);
        Show();
    }

    public void Next() {
        if (tutoFlag) {
            objs[page].SetActive(false);
            num++;
            // With a course list {0, 5, 6}, Next shows pages 5 and 6, and the third call reaches
            // num == 3 == Length and closes.
            if (num != courseHowTo.Length) {
                page = courseHowTo[num];
                Show();
            } else {
                Hide();
            }
        } else {
            Hide();
        }
    }

    public void Skip() {

    }

    public void Hide() {
        lb.text = string.Empty;
        objs[page].SetActive(false);
        if (tutoFlag) {
            menu.SetActive(true);
            Common.Instance.hide();
            Pazzle.Instance.StartCutIn();
        } else {
            // Closes the dialog if the menu is showing or the page was opened from home. A page
            // opened from the inner menu (menu hidden, homeFlag false) goes back to the menu
            // instead.
            if (menu.activeSelf || homeFlag) {
                if (Pazzle.Instance.howToFlag) {
                    Pazzle.Instance.playFlag = true;
                }
                if (homeFlag) {
                    homeFlag = false;
                    menu.SetActive(true);
                }
                
                Common.Instance.hide();
            } else {
                menu.SetActive(true);
            }
        }
    }
}
