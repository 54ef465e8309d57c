/*
 * Reads markdown-like text line by line from a file or stream and builds a tree of MMDParagraph
 * nodes under an empty root paragraph. _Translate keeps a stack of open paragraphs for '>' quote
 * depth and '#' heading levels. It routes each line to a third-party object, image, table, code
 * box, program block, macro or plain text line. Every line is appended to one shared MMDRawText,
 * and nodes record their offsets into it. TranslateAsync hands back the root at once and fills it
 * on a background task, and ReaderBoo, when set, slows the loop per line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Draverio.Common.IO;
using Draverio.MarkDown.View.Booster;

namespace Draverio.MarkDown.Core
{
	public class MMDTranslator
		: IDisposable
	{
		/// <summary>
		/// Matches a leading run of digits followed by a period, e.g. "12." captures "12", marking
		/// a numbered list item.
		/// </summary>
		public static readonly Regex Regex_No=new Regex("^(\\d+)\\.",RegexOptions.Compiled);

		public MMDTranslator(string _filename,IMMarkDownProvider _provider)
		{
			this.filename=_filename;
			this.provider=_provider;
			this.sr=new StreamReaderInterface(new StreamReader(filename));
		}
		/// <summary>
		/// The reader comes from the stream if it can create one, otherwise from the provider,
		/// otherwise it is a UTF-8 StreamReader that does not detect encoding from byte order
		/// marks.
		/// </summary>
		public MMDTranslator(Stream _stream,IMMarkDownProvider _provider)
		{
			this.stream=_stream;
			this.provider=_provider;
			if (_stream is IStreamReaderProvider)
			{
				this.sr=((IStreamReaderProvider)_stream).CreateReader();
			}
			else if (_provider is IStreamReaderProvider)
			{
				this.sr=((IStreamReaderProvider)_provider).CreateReader();
			}
			else
			{
				this.sr=new StreamReaderInterface(new StreamReader(stream,new UTF8Encoding(false),false));
			}
		}

		private string filename;
		private Stream stream;
		private IStreamReader sr;
		private IMMarkDownProvider provider;
		/// <summary>
		/// Set only in TranslateAsync's finally block, so it also becomes true when translation
		/// failed.
		/// </summary>
		private bool asyncdone;
		/// <summary>
		/// Accumulates every line read, after word replacement, with line breaks; nodes store
		/// character offsets into this shared text.
		/// </summary>
		private MMDRawText rawtext=new MMDRawText();

		/// <summary>
		/// Optional; when set it rewrites words in each line and may claim lines before the
		/// built-in parsing sees them.
		/// </summary>
		private MMDTP thirdparty;
		/// <summary>
		/// When set, each processed line is followed by a delay based on its length and ScrollVelo.
		/// </summary>
		private MDVFlowDocumentReader readerboo;

		/// <summary>
		/// Clears the reader, so Translate and TranslateAsync must run before Dispose.
		/// </summary>
		public void Dispose()
		{
			sr?.Close();
			stream?.Close();

			this.filename=null;
			this.stream=null;
			this.sr=null;
		}

		public bool AsyncDone { get { return asyncdone; } }
		public MMDRawText RawText { get { return rawtext; } }

		public MMDTP ThirdParty
		{
			get
			{
				return thirdparty;
			}
			set
			{
				thirdparty=value;
			}
		}

		public MDVFlowDocumentReader ReaderBoo
		{
			get
			{
				return readerboo;
			}
			set
			{
				readerboo=value;
			}
		}

		/// <summary>
		/// The root is returned while a thread-pool task may still be adding to it; exceptions from
		/// the task are swallowed and only AsyncDone reports completion.
		/// </summary>
		public MMDParagraph TranslateAsync()
		{
			MMDParagraph root=new MMDParagraph(null);
			Task.Factory.StartNew(
				()=>
				{
					try
					{
						_Translate(root);
					}
					catch (Exception)
					{
					}
					finally
					{
						this.asyncdone=true;
					}
				});
			return root;
		}

		public MMDParagraph Translate()
		{
			MMDParagraph root=new MMDParagraph(null);
			_Translate(root);
			return root;
		}

		protected void _Translate(MMDParagraph root)
		{
			// Stack of open paragraphs with root at the bottom; the last entry is where new items
			// go.
			List<MMDParagraph> pars=new List<MMDParagraph>();
			MMDParagraph par=root;
			MMDTable table=null;
			MMDProg prog=null;
			MMDCodeBox codebox=null;
			// Third-party object still accepting continuation lines, or null.
			MMDTPObject x=null;
			// A pending line containing '|' that may become a table header once the next line is
			// seen; csoffset is its raw text offset.
			string cs=null;
			int csoffset=-1;
			bool blockprog=false;
			bool blockcode=false;

			pars.Add(root);

			while (!sr.EndOfStream)
			{
				string str=sr.ReadLine();
				if (str==null)
				{
					break;
				}
				// Words are replaced before the line is recorded, so raw text offsets refer to the
				// replaced text.
				thirdparty?.ReplaceWords(ref str);

				int ind=0;
				// Start of this line in the raw text, taken before appending it.
				int offset=rawtext.Text.Length;
				int len=str.Length;
				rawtext.Text.AppendLine(str);

				try
				{
					if (thirdparty!=null)
					{
						if ((par=pars.LastOrDefault())!=null)
						{
							// ContinueObject returns the same object to keep consuming, a new
							// object that is added as a sibling, or null to end it and let this
							// line fall through to normal parsing.
							if (x!=null)
							{
								MMDTPObject i=thirdparty.ContinueObject(x,str,str);
								if (i!=null&&i!=x)
								{
									i.RawText=this.rawtext;
									i.RawTextIndex=offset;
									par.Items.Add(i);
								}
								x=i;
								if (x!=null)
								{
									continue;
								}
							}
							else
							{
								// A non-null result claims the whole line.
								x=thirdparty.CreateObject(par,str,str);
								if (x!=null)
								{
									x.RawText=this.rawtext;
									x.RawTextIndex=offset;
									par.Items.Add(x);
									// Merges the last i0 items; e.g. with 5 items and i0=3, items
									// 2 to 4 are combined. If i1 is set, the merged tail becomes
									// the continuing object, otherwise its Provider is set to i2.
									if (x.NeedCombineRange(par,out var i0,out var i1,out var i2))
									{
										if (i1)
										{
											x=par.CombineRangeAsTail(par.Items.Count-i0,i0) as MMDTPObject;
										}
										else
										{
											par.CombineRange(par.Items.Count-i0,i0).Provider=i2;
										}
									}
									continue;
								}
							}
						}
					}
					// Counts leading '>' as quote depth, e.g. ">> text" gives cp=2 and ind=2.
					int cp=0;
					while (ind<str.Length&&str[ind]=='>')
					{
						cp++;
						ind++;
					}
					// Closes quote paragraphs deeper than this line before a shallower one is
					// opened.
					while (par!=null&&par.Reference>cp)
					{
						pars.RemoveAt(pars.Count()-1);
						par=pars.LastOrDefault();
					}
					// A jump of several levels opens only one paragraph, e.g. from depth 0 to 2
					// pushes a single paragraph with Reference 2.
					if (par==null||par.Reference<cp)
					{
						// ">" を処理
						MMDParagraph pars2=new MMDParagraph(par);
						pars2.Reference=cp;
						pars2.RawText=this.rawtext;
						pars2.RawTextIndex=offset;
						pars.Add(pars2);
						par.Items.Add(pars2);
						par=pars2;
					}

					int ca=0;
					Match mt=null;
					// Leading '#' count as heading level only when none of the four colour/font
					// patterns matches at position 0 and no code block is open.
					if (!((mt=MMDTextLine.Regex_Color.Match(str))!=null&&mt.Success&&mt.Index==0
						||(mt=MMDTextLine.Regex_Color_FontSize.Match(str))!=null&&mt.Success&&mt.Index==0
						||(mt=MMDTextLine.Regex_Color_FontSize_FontFamily.Match(str))!=null&&mt.Success&&mt.Index==0
						||(mt=MMDTextLine.Regex_Color_FontSize_FontFamily_Alignment.Match(str))!=null&&mt.Success&&mt.Index==0))
						while (!blockcode&&ind<str.Length&&str[ind]=='#')
						{
							ca++;
							ind++;
						}
					if (ca>0)
					{
						// Closes headings at the same or deeper level; e.g. after "## A" and "###
						// B", a "## C" pops both and opens a sibling of A.
						while (par!=null&&par.Capital>=ca)
						{
							pars.RemoveAt(pars.Count()-1);
							par=pars.LastOrDefault();
						}
						if (par==null||par.Capital<ca)
						{
							// "＃" を処理
							MMDParagraph pars2=new MMDParagraph(par);
							pars2.Capital=ca;
							pars2.RawText=this.rawtext;
							pars2.RawTextIndex=offset;
							pars.Add(pars2);
							par.Items.Add(pars2);
							par=pars2;
						}
					}

					while (ind<str.Length&&str[ind]==' ')
					{
						ind++;
					}

					// "＊" を処理
					int ct=0;
					// A '+', '-' or '*' followed by a space sets ct=-1 for a bullet; otherwise a
					// "N." prefix sets ct=N, e.g. "3. item" gives 3.
					if (ind+1<str.Length&&str[ind+1]==' ')
					{
						if (str[ind]=='+'||str[ind]=='-'||str[ind]=='*')
						{
							ct=-1;
							ind+=2;
						}
					}
					else if (ind<str.Length)
					{
						Match m1=Regex_No.Match(str.Substring(ind));
						if (m1.Success)
						{
							// A number too large for int fails to parse, leaving ct=0 even though
							// the prefix is consumed.
							int.TryParse(m1.Groups[1].ToString(),out ct);
							ind+=m1.Length;
						}
					}
					while (ind<str.Length&&str[ind]==' ')
					{
						ind++;
					}
					// A blank or marker-only line merges the trailing run of text lines after the
					// last heading line into one item; e.g. items [heading, text, text] combine
					// items 1 and 2.
					if (ind>=str.Length)
					{
						// 空白行
						if ((par=pars.LastOrDefault())!=null)
						{
							int i0=par.Items.Count-1;
							for (;i0>=0&&par.Items[i0] is MMDTextLine;i0--)
							{
								if (((MMDTextLine)par.Items[i0]).Capital>0)
								{
									break;
								}
							}
							if (i0+1<par.Items.Count)
							{
								par.CombineRange(i0+1,par.Items.Count-i0-1);
							}
							continue;
						}
					}

					if ((par=pars.LastOrDefault())!=null)
					{
						Match mt0;
						// The image pattern is tested on the whole line, not from ind; groups 1, 2
						// and 3 give label, URL and tooltip, and the line yields only the image.
						if ((mt0=MMDImage.Regex.Match(str)).Success)
						{
							MMDImage i0=new MMDImage(par);
							i0.RawText=this.rawtext;
							i0.RawTextIndex=offset+mt0.Index;
							i0.Label=new MMDTextLine(i0,mt0.Groups[1].ToString());
							i0.Label.RawText=this.rawtext;
							i0.Label.RawTextIndex=offset+mt0.Groups[1].Index;
							i0.Url=mt0.Groups[2].ToString();
							i0.Tooltip=mt0.Groups[3].ToString();
							par.Items.Add(i0);
							continue;
						}
					}

					if (!blockcode&&(par=pars.LastOrDefault())!=null&&str.IndexOf('|',ind)>=0)
					{
						// Rows with fewer cells than columns are padded with empty cells; rows
						// with more cells fall through, which ends the table and adds the line as
						// text.
						if (table!=null)
						{
							int[] offsets=null;
							string[] contents=MMDTable.ParseContents(str.Substring(ind),out offsets);
							if (contents.Length<=table.Columns.Count())
							{
								for (int pa=0;pa<contents.Length;pa++)
								{
									string x0=contents[pa];
									int offset0=offset+ind;
									if (offsets!=null&&offsets.Length>pa) offset0+=offsets[pa];
									MMDTextLine xx=new MMDTextLine(table,x0);
									xx.RawText=this.rawtext;
									xx.RawTextIndex=offset0;
									table.Texts.Add(xx);
								}
								for (int pa=contents.Length;pa<table.Columns.Count();pa++)
								{
									// Padding cells point at the raw text end, past this line.
									MMDTextLine xx=new MMDTextLine(table,string.Empty);
									xx.RawText=this.rawtext;
									xx.RawTextIndex=rawtext.Text.Length;
									table.Texts.Add(xx);
								}
								continue;
							}
						}
						else
						{
							// The first '|' line is held back until the next line shows whether it
							// heads a table.
							if (string.IsNullOrEmpty(cs))
							{
								cs=str.Substring(ind);
								csoffset=offset+ind;
								continue;
							}
							else
							{
								// The next line is a separator only if it has the same number of
								// '|' and ParseColumns accepts it; otherwise the held line is
								// flushed as text below.
								if (cs.Count(c=>c=='|')==str.Substring(ind).Count(c=>c=='|'))
								{
									MMDTableColumn[] cols=MMDTable.ParseColumns(str.Substring(ind));
									if (cols!=null)
									{
										int[] offsets=null;
										string[] captions=MMDTable.ParseCaptions(cs,out offsets);
										table=new MMDTable(par);
										for (int pa=0;pa<cols.Length;pa++)
										{
											// Columns beyond the number of captions are not added.
											if (pa>=captions.Length) break;
											cols[pa].Caption=new MMDTextLine(table,captions[pa]);
											cols[pa].Caption.RawText=this.rawtext;
											cols[pa].Caption.RawTextIndex=csoffset;
											if (offsets!=null&&offsets.Length>pa) cols[pa].Caption.RawTextIndex+=offsets[pa];
											table.Columns.Add(cols[pa]);
										}
										par.Items.Add(table);
										cs=null;
										csoffset=-1;
										continue;
									}
								}
							}
						}
					}
					// Any line reaching this point ends the current table.
					if ((par=pars.LastOrDefault())!=null)
					{
						if (table!=null)
						{
							table=null;
						}
						if (!string.IsNullOrEmpty(cs))
						{
							if (!blockcode)
							{
								MMDTextLine i0=new MMDTextLine(par,cs);
								i0.RawText=this.rawtext;
								i0.RawTextIndex=csoffset;
								par.Items.Add(i0);
							}
							cs=null;
							csoffset=-1;
						}
						if (ind<str.Length)
						{
							string str0=str.Substring(ind);
							bool f=false;
							// Only "```c", "```c++" and "```cpp" open a code box and a bare "```"
							// closes one; other fence languages become plain text.
							switch (str0.Trim().ToLower())
							{
							case "```c":
							case "```c++":
							case "```cpp":
								f=true;
								blockcode=true;
								codebox=new MMDCodeBox(par);
								codebox.RawText=this.rawtext;
								codebox.RawTextIndex=offset+ind;
								par.Items.Add(codebox);
								break;
							case "```":
								f=true;
								if (blockcode)
								{
									blockcode=false;
									codebox=null;
								}
								break;
							}
							if (!f)
							{
								MMDTextLine x0=new MMDTextLine(par,str0);
								x0.RawText=this.rawtext;
								x0.RawTextIndex=offset+ind;
								x0.Capital=ca;
								x0.Number=ct;
								// A line consisting of exactly one macro run is executed rather
								// than added as text.
								if (x0.Runs.Count()==1&&x0.Runs[0] is MMDMacro)
								{
									MMDMacro macro=(MMDMacro)x0.Runs[0];
									switch (macro.E)
									{
									case Enum_MMDMacro.EXCEL:
										if (provider==null) break;
										int cols=0,rows=0;
										// The provider returns a flat cell array: the first cols
										// entries are captions, and entries from index cols*2 on
										// are cells, e.g. cols=3 with 12 entries gives two rows.
										string[] ss=provider.GetExcel(macro.Args.ToArray(),out cols,out rows);
										if (cols==0) break;
										if (ss==null||ss.Length==0) break;
										table=new MMDTable(par);
										MMDTableColumn[] cols0=MMDTable.ParseColumns(ss,cols,cols,null);
										if (cols0==null)
										{
											table=null;
											break;
										}
										for (int i0=0;i0<cols;i0++)
										{
											cols0[i0].Caption=new MMDTextLine(table,ss[i0]);
											table.Columns.Add(cols0[i0]);
										}
										for (int i0=cols*2;i0<ss.Length;i0++)
										{
											MMDTextLine x1=new MMDTextLine(table,ss[i0]);
											table.Texts.Add(x1);
		                                }
										par.Items.Add(table);
										// Cleared so following '|' lines do not append rows to the
										// macro table.
										table=null;
										break;
									case Enum_MMDMacro.CODE_START:
										blockcode=true;
										codebox=new MMDCodeBox(par);
										codebox.RawText=this.rawtext;
										codebox.RawTextIndex=offset+ind;
										par.Items.Add(codebox);
										break;
									case Enum_MMDMacro.CODE_END:
										blockcode=false;
										codebox=null;
										break;
									case Enum_MMDMacro.PROG_START:
										blockprog=true;
										prog=new MMDProg(par);
										prog.RawText=this.rawtext;
										prog.RawTextIndex=offset+ind;
										par.Items.Add(prog);
										break;
									case Enum_MMDMacro.PROG_END:
										blockprog=false;
										prog=null;
										break;
									}
								}
								else if (blockprog)
								{
									int i0=str.IndexOf("//");
									string str1=str,str2=string.Empty;
									if (i0>=0)
									{
										str1=str.Substring(0,i0);
										str2=str.Substring(i0+2);
									}
									string[] strs=str1.Split(new char[] { ' ','\t' }, StringSplitOptions.RemoveEmptyEntries);

									if (strs.Length>0)
									{
										if (strs[0].Equals("NETWORK"))
										{
											int ak=0;
											if (strs.Length>1) int.TryParse(strs[1],out ak);
											MMDProgNet i1=new MMDProgNet(ak);
											prog.Nets.Add(i1);
										}
										else
										{
											MMDProgInst i1=new MMDProgInst(strs,str2);
											prog.Nets.LastOrDefault()?.Items?.Add(i1);
										}
									}
								}
								else if (blockcode)
								{
									// The whole line is stored, including leading '>' or '#';
									// blank lines never get here because the blank-line branch
									// consumes them first.
									codebox.Lines.Add(str);
								}
								else
								{
									par.Items.Add(x0);
								}
							}
						}
					}
				}
				catch
				{
					// A line whose parsing throws is skipped; the finally block still applies the
					// delay.
					continue;
				}
				finally
				{
					if (readerboo!=null)
					{
						// Delay in milliseconds is len / ScrollVelo seconds, e.g. 40 characters at
						// ScrollVelo 200 gives 200 ms; it also runs for lines consumed early by
						// continue.
						int tt=(int)Math.Round(len/readerboo.ScrollVelo*1000.0);
						if (tt>0)
						{
							Thread.Sleep(tt);
						}
					}
				}
			}
			// At end of input, trailing text lines of the innermost paragraph are merged as a
			// blank line would.
			if ((par=pars.LastOrDefault())!=null)
			{
				int i0=pars.LastOrDefault().Items.Count-1;
				for (;i0>=0&&par.Items[i0] is MMDTextLine;i0--)
				{
					if (((MMDTextLine)par.Items[i0]).Capital>0)
					{
						break;
					}
				}
				if (i0+1<par.Items.Count)
				{
					par.CombineRange(i0+1,par.Items.Count-i0-1);
				}
			}
		}
	}
}
