/*
 * Примерное описание.
 * Скрипт перебирает найденные по имени префабы.
 * Опираясь на координаты прямоугольников префаба(панели) и затем их родителя,
 * происходит означивание содержится ли проверяемый прямоугольник полностью в родительском прямоугольнике.
 * Если проверяемый содержится полностью, то рекурсивно проверяется есть ли картинка и находится ли её имя в списке имён.
 * Если картинкн не найдено или найдено, но она не находится в списке имён, останавливаем и переходим к следущему проверяемому прямоугольнику
 * Если картинка найдена, и её имя является в списке имён, то цепочка прерывается, и у Text`a меняют цвет.
 * Если картинки не зан, то проверям присавивание родительского прямоугольника
 * Если значение присваивание не ложно, то рекурсивно проверамя на вложение родительского элемента в прямоугольник выше по иерархии.
 * Если значение ложно, то переходим к следующему проверяемому прямоугольнику
 * Картинка изменяет присваивает родителя всвоем прямоугольнике, является это родитель или нет.(Наследник прямоугольника берёт от родителя его присвоение)
 * Панель не присваивает родителя в своей оналости(Наследник прямоугольника не наследует присваивание родителя)
 */

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Editor tool, run from the context menu, that recolours Text lying fully inside an enabled Image
/// whose sprite name is in _spritePanelNames.
/// </summary>
public class TextRepainter : MonoBehaviour
{

    [SerializeField]
    private Color _textColor = new Color(1, 1, 1, 1); //Цвет краски
    [SerializeField]
    private List<GameObject> _prefabPanelList = new List<GameObject>();
    /// <summary>
    /// Texts here get _textColor with no sprite check.
    /// </summary>
    [SerializeField]
    private List<GameObject> _alwaysRepaintPrefabList = new List<GameObject>();
    [SerializeField]
    private List<string> _spritePanelNames = new List<string>();// список имён картинок на которых текст становится цветным, 
    //если нужно всегром перекрасит текст, то создаём префаб и добавляем его в _alwaysRepaintPrefabList

    void Start()
    {

    }

    void Update()
    {

    }

    //Меняем цвет текста
    [ContextMenu("Repaint")]
    void ReplaceText()
    {
        List<GameObject> sceneRoot = new List<GameObject>();
        //Добаляем корневые объекты открытых сцен
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            GameObject[] rootGameObjects = SceneManager.GetSceneAt(i).GetRootGameObjects();
            foreach (GameObject el in rootGameObjects)
            {
                sceneRoot.Add(el);
            }
        }
        //проверяем и перекрашиваем тексты по объекту и всем его детям точно так же как в
        //prefabPanelList
        foreach (GameObject cur in sceneRoot)
        {
            RepaintTexts(cur.transform);
        }
        //проверяем и перекрашиваем тексты у префабов, вложенных в панели
        foreach (GameObject panelGameObj in _prefabPanelList)
        {
            RepaintTexts(panelGameObj.transform);
        }
        foreach (GameObject el in _alwaysRepaintPrefabList)
        {
            RepaintTexts(el.transform, true);
        }
    }
    //true, если прямоугольник полностью находится в другом
    bool Contain(Rect rectContains, Rect rectContained)
    {
        // The first test handles normal rects; the second uses Min/Max so rects with negative
        // width or height still compare correctly.
        if (rectContains.xMin <= rectContained.xMin && rectContains.yMin <= rectContained.yMin &&
            rectContains.xMax >= rectContained.xMax && rectContains.yMax >= rectContained.yMax)
        {
            return true;
        }
        else if (Mathf.Min(rectContains.xMin, rectContains.xMax) <= Mathf.Min(rectContained.xMin, rectContained.xMax) &&
            Mathf.Min(rectContains.yMin, rectContains.yMax) <= Mathf.Min(rectContained.yMin, rectContained.yMax) &&
            Mathf.Max(rectContains.xMin, rectContains.xMax) >= Mathf.Max(rectContained.xMin, rectContained.xMax) &&
            Mathf.Max(rectContains.yMin, rectContains.yMax) >= Mathf.Max(rectContained.yMin, rectContained.yMax))
        {
            return true;
        }
        return false;
    }
    //Рекурсивно меняем цвет текста, если текст не находится в картинке, нмя которой содержется в списке  spritePanelNames
    void ChangeColor(Text text, RectTransform parent) //text - тестовый компонент, parent - родитель текста   
    {
        if (parent != null)
        {
            // Adds up each localPosition from the text up to parent, putting the text's rect into
            // parent's local space. Example: localPositions (10,5) and (20,0) give an offset of
            // (30,5).
            Vector2 savedPos = new Vector2(); //координаты угла(левого нижнего) родителя, вычисляется в цикле
            //Вычисляем координаты родительского компонента левого нижнего угола 
            RectTransform currentRect = text.rectTransform;
            do
            {
                savedPos += new Vector2(currentRect.localPosition.x, currentRect.localPosition.y);
                // Assumes parent is an ancestor of the text; if it is not, the loop climbs until
                // parent() is null and throws.
                currentRect = currentRect.parent.GetComponent<RectTransform>();
            }
            while (currentRect != parent);

            Rect rectPar = parent.rect;
            Rect rectCur = new Rect(text.rectTransform.rect.xMin + savedPos.x, text.rectTransform.rect.yMin + savedPos.y,
                                        text.rectTransform.rect.width, text.rectTransform.rect.height);
            bool contains = Contain(rectPar, rectCur);
            if (contains)//Проверяем содержатся ли прямоугольники поэлементно
            {
                // The first enabled Image that fully contains the text decides everything: a
                // listed sprite recolours it, any other sprite stops the search.
                if (parent.GetComponent<Image>() != null && parent.GetComponent<Image>().enabled)
                {
                    if (parent.GetComponent<Image>().sprite != null && IsInNamelist(parent.GetComponent<Image>().sprite.name))
                    {
                        text.color = _textColor;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // Parents with no Image, or a disabled one, are skipped, and the same rect is
                    // tested against the next ancestor up.
                    ChangeColor(text, parent.parent as RectTransform);
                }
            }
            else
            {
                ChangeColor(text, parent.parent as RectTransform);
            }
        }
    }

    //Функция перекрашивает тексты родителя и текстовых детей
    void RepaintTexts(Transform trns, bool alwaysRepaint = false)
    {
        // Some Texts can appear more than once, because each child is added both here and by the
        // recursive call, which also adds its own root.
        List<Text> textObjList = FindAllComponents<Text>(trns);
        foreach (Text curText in textObjList)
        {
            //Меняем цвет текста
            if (alwaysRepaint)
                curText.color = _textColor;
            // A Text with no parent throws on this cast; one whose parent has no RectTransform
            // gives null, and ChangeColor then does nothing.
            RectTransform parent = (RectTransform)curText.rectTransform.parent;
            ChangeColor(curText, parent);
        }
    }
    //Ищет все компоненты по дереву иерархии, начиная от trns, include hierarchy.
    private List<T> FindAllComponents<T>(Transform trns)
    {
        List<T> tempList = new List<T>();

        if (trns.GetComponent<T>() != null)
        {
            tempList.Add(trns.GetComponent<T>());
        }
        for (int i = 0; i < trns.childCount; i++)
        {
            Transform cur = trns.GetChild(i);
            if (cur.GetComponent<T>() != null)
            {
                tempList.Add(cur.GetComponent<T>());
            }
            List<T> tempList2 = FindAllComponents<T>(cur);
            foreach (T element in tempList2)
            {
                tempList.Add(element);
            }
        }
        return tempList;
    }
    bool IsInNamelist(string name)
    {
        // With strings, Find returns null only when no name matches, so null here means "not
        // listed".
        if (_spritePanelNames.Find(x => x == name) != null)
        {
            return true;
        }
        return false;
    }
}
