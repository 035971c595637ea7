/*
 * Fills a Word (.docx) file in place from a JSON rule set. Text tags framed by two-character start
 * and end markers are replaced with mapped strings, and pictures whose title, description or name
 * equals an image key are pointed at new JPEG media. DocRead deserializes and validates the rules,
 * runs the image pass over body, headers and footers, then the text pass over the same parts, and
 * saves on close. The text pass walks each paragraph run by run: ExISContain and ExISEnd find
 * markers that may straddle run boundaries, and GetTextAndClear reads a tag's name and then erases
 * it. The image pass writes one media part per key, adds a relationship in each part that shows
 * the picture, and rewrites every matching picture's embed reference to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml.Drawing.Pictures;
using System.Web.Script.Serialization;
using Picture = DocumentFormat.OpenXml.Drawing.Pictures.Picture;

namespace Cylerel.Office.Extention.WordReplace
{
    /// <summary>
    /// Holds static helpers only, so no state is shared between calls; each DocRead opens and
    /// closes its own package.
    /// </summary>
    public class WordRep
    {
        /// <summary>
        /// Opens the file for editing, so changes are written back to Filepath itself. Returns the
        /// validation message when ConfirmJson rejects the rules, otherwise "ok"; exceptions from
        /// opening, parsing or replacing are not caught here and reach the caller.
        /// </summary>
        public static string DocRead(string Filepath, string jsonStr)
        {
            using (var document = WordprocessingDocument.Open(Filepath, true))
            {
                MainDocumentPart mainDocumentPart = document.MainDocumentPart;
                var serializer = new JavaScriptSerializer();

                //将repModel反序列化作为ModReplace对象进行替换
                var repModel = serializer.Deserialize<ModReplace>(jsonStr);
                //替换规则文档有效性验证
                var msg = repModel.ConfirmJson();
                // An invalid rule set returns before any part is touched; the using block still
                // disposes the package.
                if (msg.IsOk == false)
                {
                    return msg.Msg;
                }
                //插入图片
                InsertImage(mainDocumentPart, repModel, document);

                //替换文本
                Replace(mainDocumentPart, repModel);

                // Close saves the changes from both passes into the opened file.
                document.Close();
            }

            return "ok";
        }

        /// <summary>
        /// 替换文本
        /// </summary>
        /// <param name="mainDocumentPart"></param>
        /// <param name="repModel"></param>
        static void Replace(MainDocumentPart mainDocumentPart, ModReplace repModel)
        {
            // Only direct children of the body are visited, namely top-level paragraphs and
            // tables; any other child kind is skipped, so tags inside it stay as they are.
            var doc = mainDocumentPart.Document;
            if (doc != null)
            {
                foreach (OpenXmlElement element in doc.ChildElements)
                {
                    switch (element.LocalName)
                    {
                        case "body":
                            foreach (OpenXmlElement item in element.ChildElements)
                            {
                                switch (item.LocalName)
                                {
                                    case "p":
                                        ReplaceElement(item, repModel);
                                        break;
                                    case "tbl":
                                        // Descendants gathers every row, cell and paragraph
                                        // beneath the table, so paragraphs in nested tables are
                                        // reached as well.
                                        var rows = item.Descendants<TableRow>();
                                        if (rows.Count() != 0)
                                        {
                                            foreach (TableRow trow in rows)
                                            {
                                                var cells = trow.Descendants<TableCell>();
                                                if (cells.Count() != 0)
                                                {
                                                    foreach (TableCell cell in cells)
                                                    {
                                                        var paragraphs = cell.Descendants<Paragraph>();
                                                        foreach (Paragraph paragraph in paragraphs)
                                                        {
                                                            ReplaceElement(paragraph, repModel);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
            }

            // Footer paragraphs are passed on without a pre-check because ReplaceElement itself
            // skips paragraphs whose text lacks StartSymbol; only top-level footer paragraphs are
            // visited, not tables.
            if (mainDocumentPart.FooterParts != null)
            {
                foreach (FooterPart footer in mainDocumentPart.FooterParts)
                {
                    foreach (OpenXmlElement element in footer.Footer.ChildElements)
                    {
                        switch (element.LocalName)
                        {
                            case "p":
                                ReplaceElement(element, repModel);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            if (mainDocumentPart.HeaderParts != null)
            {
                foreach (HeaderPart header in mainDocumentPart.HeaderParts)
                {
                    // The whole header's text is tested first, so a header without any start
                    // marker is skipped outright; as with footers, only its top-level paragraphs
                    // are searched.
                    if (header.Header.InnerText.Contains(repModel.Text.StartSymbol))
                    {
                        foreach (OpenXmlElement element in header.Header.ChildElements)
                        {
                            switch (element.LocalName)
                            {
                                case "p":
                                    ReplaceElement(element, repModel);
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 替换文本
        /// </summary>
        /// <param name="openXmlElement">一段文字</param>
        /// <param name="text">被替换的文字</param>
        static void ChangeText(OpenXmlElement openXmlElement, string text)
        {
            // Only the first Text child of the run is overwritten and any further Text children
            // keep their content, which is why ReplaceElement blanks them all itself after
            // clearing.
            var en = openXmlElement.Elements<Text>().FirstOrDefault();
            if (en != null)
            {
                en.Text = text;
            }
        }


        /// <summary>
        /// 替换单独的段落
        /// </summary>
        /// <param name="openXmlElement">段落</param>
        /// <param name="repModel">替换文档</param>
        static void ReplaceElement(OpenXmlElement openXmlElement, ModReplace repModel)
        {
            // inTag and tagEndRun carry state across runs. Once a tag whose end marker lies in a
            // later run has been handled, the runs up to that end run are skipped. The end run
            // itself is then scanned from its start for further tags.
            if (openXmlElement.InnerText.Contains(repModel.Text.StartSymbol))
            {
                var inTag = false;
                OpenXmlElement tagEndRun = null;
                foreach (OpenXmlElement element in openXmlElement)
                {
                    switch (element.LocalName)
                    {
                        case "r":
                            if (inTag)
                            {
                                if (tagEndRun == element)
                                {
                                    inTag = false;
                                    tagEndRun = null;
                                }
                                else
                                {
                                    // Runs lying inside a tag that spans several runs are not
                                    // scanned.
                                    continue;
                                }
                            }
                            // StartSymbol and EndSymbol are read as two characters each, so both
                            // need at least two. i is where the start marker's first character
                            // sits in this run's text.
                            var i = ExISContain(element, repModel.Text.StartSymbol[0].ToString(),
                                repModel.Text.StartSymbol[1].ToString());
                            while (i > -1)//存@S这个根加
                            {
                                // nexti stays -1 unless a further search in this same run is
                                // wanted. A value of -1 ends the loop and moves on to the next
                                // run.
                                var nexti = -1;
                                var endr = ExISEnd(element, repModel.Text.EndSymbol[0].ToString(),
                                    repModel.Text.EndSymbol[1].ToString(), i);
                                // When no end marker exists in this or any later sibling run, the
                                // tag is left untouched and scanning of this run stops.
                                if (endr.Element != null)
                                {
                                    // An end marker in another run means the runs up to it are
                                    // consumed, so they are flagged for skipping. When the end is
                                    // in the same run, scanning resumes just past the end marker.
                                    if (endr.Element != element)
                                    {
                                        inTag = true;
                                        tagEndRun = endr.Element;
                                    }
                                    else nexti = endr.Index + 1;
                                    // This first call only reads the tag name. Nothing is cleared
                                    // unless that name is a key in Replace, so unknown tags stay
                                    // visible.
                                    var tagText = GetTextAndClear(element, i, endr.Element, endr.Index);

                                    if (!string.IsNullOrEmpty(tagText) &&
                                        repModel.Text.Replace.ContainsKey(tagText))
                                    {
                                        // The clearing call leaves the run with only the text
                                        // before and after the tag, and the value is spliced in at
                                        // i. Example: a run of 8 characters with "x" at 0, the
                                        // start marker at 1–2, the name "key" at 3–5 and the end
                                        // marker at 6–7 gives i = 1 and end index 7. Clearing
                                        // leaves "x", the value "VAL" makes it "xVAL", and nexti =
                                        // 1 + 3 = 4 equals the length, so the search stops.
                                        GetTextAndClear(element, i, endr.Element, endr.Index, true);
                                        var texts = element.Elements<Text>().ToList();
                                        if (texts.Count > 0)
                                        {
                                            // Merging all Text children into the first one keeps i
                                            // a valid offset into the combined run text for the
                                            // insert.
                                            var keep = element.InnerText;
                                            texts.ForEach(m => m.Text = "");
                                            texts.FirstOrDefault().Text = keep.Insert(i, repModel.Text.Replace[tagText]);
                                        }
                                        // The search resumes after the inserted value, so a value
                                        // that itself contains a start marker is not scanned again
                                        // in this run.
                                        nexti = i + repModel.Text.Replace[tagText].Length;
                                    }
                                }
                                // A tag name missing from Replace whose end lies in another run
                                // leaves nexti at -1, which stops the loop here.
                                i = nexti < 0 ? -1 : ExISContain(element, repModel.Text.StartSymbol[0].ToString(),
                                    repModel.Text.StartSymbol[1].ToString(), nexti);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// 获取并清除文本
        /// </summary>
        /// <param name="startRun">开始位置r</param>
        /// <param name="startIndex">开始位置字符串位置</param>
        /// <param name="endRun">结束位置r</param>
        /// <param name="endIndex">结束位置字符串位置</param>
        /// <param name="IsClear">是否清空</param>
        /// <returns></returns>
        static string GetTextAndClear(OpenXmlElement startRun, int startIndex,
            OpenXmlElement endRun, int endIndex, bool IsClear = false)
        {
            // Works in two modes over the same span. With IsClear false it returns the tag name
            // between the markers. With IsClear true it removes markers and name from the runs and
            // returns an empty string. startIndex is the start marker's first character in
            // startRun, and endIndex is the end marker's second character in endRun, as ExISEnd
            // reports it.
            var str = string.Empty;
            var symbolSplit = false;
            // cleartext is the text before the start marker, which survives clearing.
            var cleartext = startRun.InnerText.Substring(0, startIndex);

            // Text after a complete start marker in startRun is the beginning of the name. A start
            // marker that ends the run exactly contributes nothing.
            if (startIndex + 2 < startRun.InnerText.Length)
            {
                if (!IsClear)
                {
                    str += startRun.InnerText.Substring(startIndex + 2);
                }
            }
            else if (startRun.InnerText.Length == startIndex + 1)
            {
                // The start run ending on the marker's first character means its second character
                // opens the next nonempty run. That character is gathered with the run and dropped
                // from the name at the end.
                symbolSplit = true;
            }

            if (startRun == endRun)
            {
                if (IsClear)
                {
                    var cleareT = string.Empty;
                    // Only text after the end marker is kept; when the marker closes the run,
                    // nothing is.
                    if (endRun.InnerText.Length - 1 > endIndex)
                    {
                        cleareT = endRun.InnerText.Substring(endIndex + 1);
                    }
                    ChangeText(endRun, cleartext + cleareT);
                    return str;
                }
                else
                {
                    // The length endIndex - startIndex - 3 skips both start and both end
                    // characters. With the start at 1 and the end at 7 this is Substring(3, 3).
                    return endRun.InnerText.Substring(startIndex + 2, endIndex - startIndex - 3);
                }
            }
            // Walks every Run sibling strictly between the two, empty ones included. endRun must
            // be a later Run sibling of startRun, which is where ExISEnd finds it.
            for (OpenXmlElement item = startRun.NextSibling<Run>();
                item != endRun;
                item = item.NextSibling<Run>())
            {
                if (IsClear)
                {
                    ChangeText(item, string.Empty);
                }
                else
                {
                    str += item.InnerText;
                }
            }
            // Across runs, clearing empties the runs in between. The start run keeps the text
            // before the marker, and the end run keeps the text after it.
            if (IsClear)
            {
                ChangeText(startRun, cleartext);
                var clearen = string.Empty;

                if (endRun.InnerText.Length - 1 > endIndex)
                {
                    clearen = endRun.InnerText.Substring(endIndex + 1);
                }

                ChangeText(endRun, clearen);
            }
            else
            {
                // An endIndex of 0 means the end marker's first character closed an earlier run
                // and was the last character gathered, so it is cut. Otherwise the end run
                // supplies text up to its first end character at endIndex - 1. Example: "ab"
                // followed by the end marker at 2–3 gives endIndex 3 and Substring(0, 2) = "ab".
                str = endIndex == 0 ? str.Substring(0, str.Length - 1) : str + endRun.InnerText.Substring(0, endIndex - 1);

                if (symbolSplit == true)
                {
                    str = str.Substring(1);
                }
            }

            return str;
        }

        /// <summary>
        /// Returns the index in the run's text, searching from startIndex, where firstChar is
        /// followed by secondChar, or -1 if there is none. A firstChar on the run's last character
        /// counts when the next nonempty Run sibling begins with secondChar. A non-matching
        /// follower restarts the search one character later through recursion.
        /// </summary>
        static int ExISContain(OpenXmlElement run, string firstChar,
            string secondChar, int startIndex = 0)
        {
            // A startIndex at or past the end, for example after a value inserted at the run's
            // tail, ends the search; IndexOf would throw for a start beyond the length.
            if (startIndex >= run.InnerText.Length)
            {
                return -1;
            }
            if (run.InnerText.IndexOf(firstChar, startIndex) < 0)
            {
                return -1;
            }
            var a = run.InnerText.IndexOf(firstChar, startIndex);

            if (run.InnerText.Length > a + 1)
            {
                if (run.InnerText.ElementAt(a + 1).ToString() == secondChar)
                {
                    return a;
                }
                else { return ExISContain(run, firstChar, secondChar, a + 1); }
            }
            var b = NextSibling(run);
            if (b == null)
            {
                return -1;
            }
            if (b.InnerText.StartsWith(secondChar))
            {
                return a;
            }

            return -1;
        }

        /// <summary>
        /// Returns the next Run sibling whose text is nonempty, skipping runs with empty text, or
        /// null when none remains.
        /// </summary>
        static OpenXmlElement NextSibling(OpenXmlElement run)
        {
            run = run.NextSibling<Run>();
            if (run == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(run.InnerText))
            {
                return NextSibling(run);
            }
            else
            {
                return run;
            }
        }

        /// <summary>
        /// 判断有无结束标记及当前标记位置返回
        /// </summary>
        /// <param name="run"></param>
        /// <param name="firstChar"></param>
        /// <param name="secondChar"></param>
        /// <returns></returns>
        static SymbolPosition ExISEnd(OpenXmlElement run,
            string firstChar, string secondChar, int startIndex = 0)
        {
            // Looks for firstChar followed by secondChar from startIndex in run, then in later Run
            // siblings from their start. The position names the run holding secondChar and its
            // index there, so a marker straddling two runs yields Index 0 in the later run.
            // Element stays null when the siblings run out.
            var position = new SymbolPosition();
            if (run == null)
            {
                return position;
            }
            if (run.InnerText.IndexOf(firstChar, startIndex) > -1)
            {
                var a = run.InnerText.IndexOf(firstChar, startIndex);

                if (run.InnerText.Length > a + 1)
                {
                    var ch = run.InnerText.ElementAt(a + 1);
                    if (ch.ToString() == secondChar)
                    {
                        position.Element = run;
                        position.Index = a + 1;
                        return position;
                    }
                    else
                    {
                        return ExISEnd(run.NextSibling<Run>(), firstChar, secondChar);
                    }
                }
                // A firstChar on the run's last character is matched against the first character
                // of the next nonempty run.
                var b = NextSibling(run);
                if (b == null)
                {
                    return position;
                }
                if (b.InnerText.StartsWith(secondChar))
                {
                    position.Element = b;
                    position.Index = 0;
                    return position;
                }
                else
                {
                    return ExISEnd(b.NextSibling<Run>(), firstChar, secondChar);
                }
            }
            return ExISEnd(run.NextSibling<Run>(), firstChar, secondChar);
        }





        /// <summary>
        /// 插入图片
        /// </summary>
        /// <param name="mainDocumentPart"></param>
        /// <param name="repModel"></param>
        static void InsertImage(MainDocumentPart mainDocumentPart,
            ModReplace repModel, WordprocessingDocument document)
        {
            //获取当前关系id
            var rid = SelectRidInship(mainDocumentPart?.Parts);

            // rid is passed by value to each ChangeImg call, so the body, every header and every
            // footer start numbering from the same base. Clashes within one part are resolved
            // inside ChangeImg.
            var doc = mainDocumentPart?.Document;
            var headPart = mainDocumentPart?.HeaderParts;
            var footPart = mainDocumentPart?.FooterParts;
            // The body must be handled before headers and footers. ChangeImg creates media parts
            // only for the path "document.xml", and header and footer relationships point at those
            // same parts.
            if (doc != null)
            {
                var allDrawing = doc.Body?.Descendants<Drawing>();

                DocuMethod(ChangeImg(allDrawing, repModel, rid, mainDocumentPart, document, "document.xml"), doc);

            }
            if (headPart != null)
            {
                foreach (HeaderPart item in headPart)
                {
                    // Removes the "/word/" prefix from the part URI, so a header at
                    // /word/header1.xml yields "header1.xml", the path ChangeImg resolves under
                    // /word/.
                    var addPath = Regex.Replace(item.Uri?.OriginalString, "/word/", "");

                    DocuMethod(ChangeImg(item.Header.Descendants<Drawing>(), repModel, rid, mainDocumentPart, document, addPath), headerPart: item.Header.HeaderPart, partType: "headDoc");
                }

            }

            if (footPart != null)
            {
                foreach (FooterPart item in footPart)
                {
                    var addPath = Regex.Replace(item.Uri?.OriginalString, "/word/", "");

                    DocuMethod(ChangeImg(item.Footer.Descendants<Drawing>(), repModel, rid, mainDocumentPart, document, addPath), partType: "footDoc", footerPart: item);
                }

            }

        }
        /// <summary>
        /// Concatenates the text of the element's direct runs and returns what was gathered. It
        /// stops after the first text that contains EndSymbol, or that contains End0 while the
        /// run's next sibling contains End1. A null element yields an empty string.
        /// </summary>
        static string ExISImgColumn(OpenXmlElement openXmlElement, ModReplace modReplace)
        {
            var sti = "";
            if (openXmlElement != null)
            {
                foreach (OpenXmlElement item in openXmlElement.ChildElements)
                {
                    switch (item.LocalName)
                    {
                        case "r":
                            foreach (OpenXmlElement element in item.ChildElements)
                            {
                                switch (element.LocalName)
                                {
                                    case "t":
                                        var ts = element as Text;
                                        var te = item?.NextSibling()?.InnerText;
                                        sti += ts?.InnerText;
                                        if (element.InnerText.Contains(modReplace.Text.EndSymbol) ||
                                            (element.InnerText.Contains(modReplace.Text.End0) && te?.Contains(modReplace.Text.End1) == true))
                                        {
                                            return sti;
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
            return sti;
        }
        /// <summary>
        /// Returns one more than the largest number found in the relationship ids, never less than
        /// 2. Ids "rId1", "rId3" and "rId2" give 4, while none or only "rId1" give 2. Each id must
        /// be "rId" followed by digits, since the remainder is parsed with Convert.ToInt32.
        /// </summary>
        public static int SelectRidInship(IEnumerable<IdPartPair> idParts)
        {
            var rid = 1;
            foreach (IdPartPair item in idParts)
            {
                var ss = Convert.ToInt32(Regex.Replace(item.RelationshipId, "rId", ""));
                if (ss >= rid)
                {
                    rid = ss;
                }
            }
            //关系ID都为1，则从2（rId1被文档setting引用）开始，
            //其他： rid最大值+1
            return rid + 1;
        }

        /// <summary>
        /// Produces the Base64 of the key's UTF-8 bytes, used to derive media file names; "ab"
        /// becomes "YWI=".
        /// </summary>
        public static string EnUrl(string image)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(image));
        }
        /// <summary>
        /// Appends to findList the first picture of each drawing, once per DocProperties whose
        /// Title equals image, and returns the same list.
        /// </summary>
        public static List<Picture> GetPic(IEnumerable<Drawing> allDrawing, string image, List<Picture> findList)
        {
            foreach (Drawing drawing in allDrawing)
            {
                var allProNames = drawing.Descendants<DocProperties>();
                var allPictures = drawing.Descendants<Picture>();
                foreach (DocProperties docPro in allProNames)
                {
                    var title = docPro?.Title?.Value;
                    if (title != null && title.Equals(image))
                    {
                        foreach (Picture pic in allPictures)
                        {
                            var embed = pic.BlipFill.Blip.Embed;
                        }
                        findList.Add(drawing.Descendants<Picture>().FirstOrDefault());
                    }
                }
            }
            return findList;
        }
        /// <summary>
        /// Points each picture's blip at rId, adding the r:embed attribute in the relationships
        /// namespace when absent. An exception for one picture is swallowed and the loop goes on.
        /// </summary>
        public static void addRid(List<Picture> findList, string rId)
        {
            foreach (Picture selModel in findList)

            {
                try
                {
                    var oldrid = selModel?.BlipFill?.Blip?.Embed;
                    var ab = new OpenXmlAttribute("r:embed", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", rId);
                    if (oldrid == null)
                    {
                        selModel?.BlipFill?.Blip.SetAttribute(ab);
                    }
                    else
                    {
                        selModel.BlipFill.Blip.Embed.Value = rId;
                    }
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Returns the media file name ChangeImg derives for image when any drawing's DocProperties
        /// has a Title, Description or Name equal to it, otherwise null. ChangeImg uses it both as
        /// a presence test and as the relationship target.
        /// </summary>
        public static string GetImg(IEnumerable<Drawing> allDrawing, string image)
        {
            foreach (Drawing drawing in allDrawing)
            {
                var allProNames = drawing.Descendants<DocProperties>();
                foreach (DocProperties docPro in allProNames)
                {
                    var title = docPro?.Title?.Value;
                    var des = docPro?.Description?.Value;
                    var name = docPro?.Name?.Value;

                    if (title != null && title.Equals(image))
                    {
                        return "ow365" + EnUrl(image) + ".jpeg";
                    }
                    if (des != null && des.Equals(image))
                    {
                        return "ow365" + EnUrl(image) + ".jpeg";
                    }
                    if (name != null && name.Equals(image))
                    {
                        return "ow365" + EnUrl(image) + ".jpeg";
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the Title, Description or Name of this one drawing that equals image, or null.
        /// DocuMethod compares the result back to image, so only matching drawings are rewritten.
        /// </summary>
        public static string GetImage(Drawing desc, string image)
        {
            var allProNames = desc.Descendants<DocProperties>();
            foreach (DocProperties docPro in allProNames)
            {
                var title = docPro?.Title?.Value;
                var description = docPro?.Description?.Value;
                var name = docPro?.Name?.Value;

                if (title != null && title.Equals(image))
                {
                    return title;
                }
                if (description != null && description.Equals(image))
                {
                    return description;
                }
                if (name != null && name.Equals(image))
                {
                    return name;
                }
            }
            return null;
        }
        /// <summary>
        /// Appends the drawing's first picture for each DocProperties whose Description equals
        /// image.
        /// </summary>
        public static List<Picture> GetPic2(IEnumerable<Drawing> allDrawing, string image, List<Picture> findList)
        {
            foreach (Drawing drawing in allDrawing)
            {
                var allProNames = drawing.Descendants<DocProperties>();

                foreach (DocProperties docPro in allProNames)
                {
                    var description = docPro?.Description?.Value;
                    if (description != null && description.Equals(image))
                    {
                        findList.Add(drawing.Descendants<Picture>().FirstOrDefault());
                    }
                }
            }
            return findList;
        }

        /// <summary>
        /// Appends the drawing's first picture for each DocProperties whose Name equals image.
        /// </summary>
        public static List<Picture> GetPicWps(IEnumerable<Drawing> allDrawing, string image, List<Picture> findList)
        {
            foreach (Drawing drawing in allDrawing)
            {
                var allProNames = drawing.Descendants<DocProperties>();

                foreach (DocProperties docPro in allProNames)
                {
                    var name = docPro.Name.Value;
                    if (name != null && name.Equals(image))
                    {
                        findList.Add(drawing.Descendants<Picture>().FirstOrDefault());
                    }
                }
            }
            return findList;
        }

        /// <summary>
        /// For each image key, picks a relationship id and, in the body pass, writes the media
        /// part. It returns a map from key to id for the keys that some drawing in allDrawing
        /// names. rid is a local copy, raised per key and pushed further past ids the part already
        /// uses, so every key gets a distinct id in one part.
        /// </summary>
        static Dictionary<string, string> ChangeImg(IEnumerable<Drawing> allDrawing,
            ModReplace modReplace, int rid, MainDocumentPart mainDocumentPart,
            WordprocessingDocument document, string path)
        {
            var getImgList = new List<Picture>();
            var rIdDics = new Dictionary<string, string>();
            foreach (string image in modReplace.Image.Replace.Keys)
            {
                // Example: with rid 4 on entry, the first key tries "rId5" and the second "rId6",
                // unless the part already uses them.
                rid += 1;
                string rId = "rId" + rid;

                // The media name is the same one GetImg returns, so the relationship target and
                // the written part agree.
                var controlUrl = "ow365" + EnUrl(image) + ".jpeg";
                //生成的图片规定名字 可以根据文字标签生成对应的
                var partUri = new Uri("/word/media/" + Path.GetFileName(controlUrl), UriKind.Relative);

                //取得图片的json值转换成二进制流
                var bin = Funs.BaseTobytes(modReplace.Image.Replace[image]);
                getImgList = GetPic(allDrawing, image, getImgList);
                getImgList = GetPic2(allDrawing, image, getImgList);

                getImgList = GetPicWps(allDrawing, image, getImgList);

                System.IO.Packaging.PackagePart part = null;

                // An existing media part with the same name is deleted and recreated, so a rerun
                // on the same file overwrites the image bytes.
                var pe = document.Package.PartExists(partUri);
                if (path.Equals("document.xml"))
                {
                    if (pe == true)
                    {
                        document.Package.DeletePart(partUri);
                        document.Package.CreatePart(partUri, "Image/jpeg").GetStream().Write(bin, 0, bin.Length);
                    }
                    else
                    {
                        document.Package.CreatePart(partUri, "Image/jpeg").GetStream().Write(bin, 0, bin.Length);
                    }
                }


                // The part for this path is the one whose relationships receive the new id.
                part = mainDocumentPart.OpenXmlPackage.Package.GetPart(new Uri("/word/" + path, UriKind.Relative));
                //跳过部件中已有的关系id（如超链接）
                while (part.RelationshipExists(rId))
                {
                    rid += 1;
                    rId = "rId" + rid;
                }

                // Keys that no drawing in this part names get no relationship and are left out of
                // the result, so DocuMethod leaves them alone.
                if (GetImg(allDrawing, image) != null)
                {
                    try
                    {
                        // The target is relative to /word/, so media/<name> resolves to the part
                        // written under /word/media/. Any error here is swallowed and the key is
                        // still recorded with rId.
                        part.CreateRelationship(new Uri("media/" + Path.GetFileName(GetImg(allDrawing, image)), UriKind.Relative), System.IO.Packaging.TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", rId);

                    }
                    catch
                    {

                    }
                    rIdDics.Add(image, rId);
                }
            }

            return rIdDics;
        }

        /// <summary>
        /// 替换关系id
        /// </summary>
        /// <param name="changRid"></param>
        /// <param name="document"></param>
        static void DocuMethod(Dictionary<string, string> changRid, Document document = null,
            HeaderPart headerPart = null, string partType = "doc", FooterPart footerPart = null)
        {
            // Sets the embed reference of every picture in drawings named by a key to the id
            // ChangeImg recorded. partType selects the source: "doc", the default, reads document;
            // "headDoc" reads headerPart; "footDoc" reads footerPart. The matching argument must
            // be supplied.
            foreach (string image in changRid.Keys)
            {
                IEnumerable<Drawing> allDrawing = null;
                if ("doc".Equals(partType))
                {
                    allDrawing = document.Descendants<Drawing>();
                }
                else if ("headDoc".Equals(partType))
                {
                    allDrawing = headerPart.Header.Descendants<Drawing>();
                }
                else if ("footDoc".Equals(partType))
                {
                    allDrawing = footerPart.Footer.Descendants<Drawing>();
                }
                foreach (Drawing drawing in allDrawing)
                {
                    var getdesc = GetImage(drawing, image);
                    if (image.Equals(getdesc))
                    {
                        var allPictures = drawing.Descendants<Picture>();
                        if (allPictures != null)
                        {
                            foreach (Picture selModel in allPictures)
                            {
                                var oldrid = selModel?.BlipFill?.Blip?.Embed;
                                var ab = new OpenXmlAttribute("r:embed", "http://schemas.openxmlformats.org/officeDocument/2006/relationships", changRid[image]);
                                // A blip without an r:embed attribute gets one in the
                                // relationships namespace; an existing attribute has its value
                                // replaced.
                                if (oldrid == null)
                                {
                                    selModel?.BlipFill?.Blip.SetAttribute(ab);
                                }
                                else
                                {
                                    selModel.BlipFill.Blip.Embed.Value = changRid[image];
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the result of ExISEnd. Element is the run containing the end marker's second
        /// character, or null when none was found. Index is that character's position in the run's
        /// text.
        /// </summary>
        internal class SymbolPosition
        {
            internal OpenXmlElement Element { get; set; }

            internal int Index { get; set; }
        }
    }
}
