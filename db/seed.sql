-- PELMERIO seed: the plainest data the pages need. @FILES@ is replaced by a local folder when loaded
-- (scripts/start.sh replaces it with its files folder). Paths use forward slashes; values that name a folder
-- end with '/', values that name a file have an extension. Test schedules/pages are made by the tests.

-- newspaper '01' (Constants.IDS_NEWSID); DateType '01' 発行日; output device '01'
insert into mNewsName (NewsID, NewsName, DeviceID, DateType) values ('01', 'ペルメリオ新聞', '01', '01');

-- output devices '01' and '02' (the only ones the UI manages); positional order as mScheduleSendInfo
insert into mDevice values ('01', '01', 'CTP出力装置1', '@FILES@/ctp/send01/', '127.0.0.1', 'ctpuser', 'ctppass', 'color', 'mono', 'spot');
insert into mDevice values ('01', '02', 'CTP出力装置2', '@FILES@/ctp/send02/', '127.0.0.1', 'ctpuser', 'ctppass', 'color', 'mono', 'spot');

-- one user with every right
insert into mUsers (UserID, UserName, Password, Remark,
  CanBuildPage, CanMakeMount, CanOutput, CanEditNotice, CanViewSchedule, CanViewOutputStatus,
  CanViewServiceLog, CanFixBuildedPage, CanReoutput, CanEditMaster, CanEditUser, CanOmitAdvert)
values ('admin', '管理者', 'admin', 'システム管理者',
  '1', '1', '1', '1', '1', '1', '1', '1', '1', '1', '1', '1');

-- media '01' (Constants.IDS_MEDIAID): daily, 11 stages, 1 process (A). Paper/margin values are the
-- defaults BasisBuildJob falls back on (mm); offsets/widths for DuplicateUpdate in 1/100 mm.
-- Nombre/guideline templates are files that BasisBuildJob reads (#ROOT# = PELMERIOInfo/SystemRoot).
insert into mMedia (NewsID, MediaID, MediaName, ListOrder, PressInterval, StageCount, ProcessCount,
  External2ID, ExternalID,
  NombrePathRight, NombrePathLeft, NombrePathSpread, NombrePathHead, NombrePathTail, GuidelinePath,
  BasisPathRightPage, BasisPathLeftPage, BasisPathSpreadA, BasisPathSpreadB, BasisPathSpreadC,
  BasisPathHead, BasisPathTail, BasisPathBlanket,
  CalendarType, MonthType, WeekType, DayType, MonthList, WeekList, DayList,
  OutPutCommandPlane, OutPutCommandSpread, OutPutCommandPlaneColor, OutPutCommandSpreadColor,
  PaperHeight, PaperWidth, PaperWidthSpread, MarginTop, MarginLeft, MarginLeftSpread,
  MarginBottom, MarginRight, MarginRightSpread, StageSpacing, SwitchGenreList,
  LeftOffset, SpreadLeftOffset, SpreadWidth, BlanketWidth, SpreadRightOffset, BlanketOriginX, SpreadOriginX)
values ('01', '01', '朝刊', 1, '01', 11, 1,
  '01', 'A',
  '#ROOT#templates/nombre_right.txt', '#ROOT#templates/nombre_left.txt', '#ROOT#templates/nombre_spread.txt',
  '#ROOT#templates/nombre_head.txt', '#ROOT#templates/nombre_tail.txt', '#ROOT#templates/guideline.txt',
  '/台紙/朝刊/右頁', '/台紙/朝刊/左頁', '/台紙/朝刊/見開きA', '/台紙/朝刊/見開きB', '/台紙/朝刊/見開きC',
  '/台紙/朝刊/一面', '/台紙/朝刊/終面', '/台紙/朝刊/ブランケット',
  '01', '01', '01', '01', null, null, null,
  'OUTPUT PLANE K /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS# #EDITION# #COLOR# #FILE#',
  'OUTPUT SPREAD K /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS# #EDITION# #COLOR# #FILE#',
  'OUTPUT PLANE CMYK /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS# #EDITION# #COLOR# #FILE#',
  'OUTPUT SPREAD CMYK /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS# #EDITION# #COLOR# #FILE#',
  297, 210.01, 420.02, 29, 34.6, 34.6,
  44.59, 34.6, 34.6, 3.02, null,
  0, 0, 42002, 42002, 0, 0, 0);

-- region '01' (Constants.IDS_REGIONID) of media '01'; tSchedule/tPages.RegionID default to it
insert into mRegion (NewsID, MediaID, RegionID, RegionName, RegionMark, SubTitle, CooPerater, SeriesAdjust, DateAdjust)
values ('01', '01', '01', '本紙', '本', '本紙版', 'ペルメリオ新聞社', 0, 0);

-- page styles of media '01' (codes fixed by Constants: 03/04/05 spread A/B/C, 06 blanket, 07 leaflet)
insert into mStyle values ('01', '01', '01', '通常', '1', '通常', '01');
insert into mStyle values ('01', '01', '02', '全面広告', '0', '全広', '02');
insert into mStyle values ('01', '01', '03', '見開きA', '0', '見開A', '03');
insert into mStyle values ('01', '01', '04', '見開きB', '0', '見開B', '04');
insert into mStyle values ('01', '01', '05', '見開きC', '0', '見開C', '05');
insert into mStyle values ('01', '01', '06', 'ブランケット', '0', 'ブラ', '06');
insert into mStyle values ('01', '01', '07', 'リーフレット', '0', 'リーフ', '07');

-- colours of newspaper '01' ('01' is the default colour of a new page)
insert into mColor (NewsID, ColorID, ColorName, PlaneC, PlaneM, PlaneY, PlaneK, FileExtension)
values ('01', '01', 'モノクロ', '0', '0', '0', '1', 'eps');
insert into mColor (NewsID, ColorID, ColorName, PlaneC, PlaneM, PlaneY, PlaneK, FileExtension)
values ('01', '02', 'カラー', '1', '1', '1', '1', 'eps');

-- page names of media '01' (paths empty: the media's templates apply)
insert into mGenre (NewsID, MediaID, GenreID, GenreName, GenreFullName) values ('01', '01', '001', '一面', '総合一面');
insert into mGenre (NewsID, MediaID, GenreID, GenreName, GenreFullName) values ('01', '01', '002', '総合', '総合面');
insert into mGenre (NewsID, MediaID, GenreID, GenreName, GenreFullName) values ('01', '01', '003', '社会', '社会面');

-- settings (all 39 keys the pages read; the maintenance pages only update them)
insert into mSystemInfo values ('PELMERIOInfo', 'SystemRoot', '@FILES@/');
insert into mSystemInfo values ('SDIGIInfo', 'EdiText', '@FILES@/sdigi/text/');
insert into mSystemInfo values ('SDIGIInfo', 'EdiBatch', '@FILES@/sdigi/batch/');
insert into mSystemInfo values ('SDIGIInfo', 'EdiPSDir', '@FILES@/sdigi/ps/');
insert into mSystemInfo values ('SDIGIInfo', 'EdiGazou', '@FILES@/sdigi/gazou/');
insert into mSystemInfo values ('SDIGIInfo', 'EdiRoot', '@FILES@/sdigi/');
insert into mSystemInfo values ('ContextExtract', 'OrderFilePath', '@FILES@/context/');
insert into mSystemInfo values ('ImagePath', 'BottomAdvert', '@FILES@/sdigi/gazou/advert/bottom/');
insert into mSystemInfo values ('ImagePath', 'InnerAdvert', '@FILES@/sdigi/gazou/advert/inner/');
insert into mSystemInfo values ('TriggerSavePath', 'Margin', '#EDITXT##MEDIA#_#MONTH##DAY#/#GENRE#_#PROCESS#_margin.txt');
insert into mSystemInfo values ('TriggerSavePath', 'Guideline', '#EDITXT##MEDIA#_#MONTH##DAY#/#GENRE#_#PROCESS#_guide.txt');
insert into mSystemInfo values ('TriggerSavePath', 'AutoAdvert', '#EDITXT##MEDIA#_#MONTH##DAY#/#GENRE#_auto.txt');
insert into mSystemInfo values ('TriggerSavePath', 'ManualAdvert', '#EDITXT##MEDIA#_#MONTH##DAY#/#GENRE#_manual.txt');
insert into mSystemInfo values ('TriggerNMTablePath', 'DateNM', '@FILES@/templates/DateNM.txt');
insert into mSystemInfo values ('TriggerNMTablePath', 'PageNM', '@FILES@/templates/PageNM.txt');
insert into mSystemInfo values ('TriggerTemplatePath', 'SpreadMargin', '@FILES@/templates/margin_spread.txt');
insert into mSystemInfo values ('TriggerTemplatePath', 'RightMargin', '@FILES@/templates/margin_right.txt');
insert into mSystemInfo values ('TriggerTemplatePath', 'LeftMargin', '@FILES@/templates/margin_left.txt');
insert into mSystemInfo values ('TriggerTemplatePath', 'BottomAdvert', '@FILES@/templates/advert_bottom.txt');
insert into mSystemInfo values ('TriggerTemplatePath', 'InnerAdvert', '@FILES@/templates/advert_inner.txt');
insert into mSystemInfo values ('TriggerTemplatePath', 'Guideline', '@FILES@/templates/guideline_duplicate.txt');
insert into mSystemInfo values ('ScheduleSendInfo', 'ScheduleQueue', '@FILES@/schedule/queue/');
insert into mSystemInfo values ('ScheduleSendInfo', 'SendQueuePath', '@FILES@/schedule/send/');
insert into mSystemInfo values ('ScheduleSendInfo', 'SendFileName', '#MEDIA#_#MONTH##DAY#_#SECTION#.txt');
insert into mSystemInfo values ('ScheduleSendInfo', 'FTPServer', '127.0.0.1');
insert into mSystemInfo values ('ScheduleSendInfo', 'UserID', 'ftpuser');
insert into mSystemInfo values ('ScheduleSendInfo', 'Password', 'ftppass');
insert into mSystemInfo values ('ScheduleSendInfo', 'SubFolder', 'schedule');
insert into mSystemInfo values ('BatchJobInfo', 'CommandQueuePath', '@FILES@/batch/queue/');
insert into mSystemInfo values ('BatchJobInfo', 'CommandLine', 'sdigibatch #BATCHFILE#');
insert into mSystemInfo values ('BatchSavePath', 'CreateBasis', '#EDIBATCH#basis_#MEDIA#_#MONTH##DAY#_#GENRE#_#PROCESS#.bat');
insert into mSystemInfo values ('BatchSavePath', 'OutputPlane', '#EDIBATCH#output_#MEDIA#_#MONTH##DAY#_#GENRE#_#PROCESS#_#COLOR#.bat');
insert into mSystemInfo values ('SDIGICommand', 'CreateDocumentGroup', 'CREATEGROUP /#MEDIA#/#MONTH#月#DAY#日/#GENRE#');
insert into mSystemInfo values ('SDIGICommand', 'CopyDocument', 'COPYDOCUMENT #SOURCE# /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS##EDITION#');
insert into mSystemInfo values ('SDIGICommand', 'RenameNews', 'RENAMENEWS /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS##EDITION#');
insert into mSystemInfo values ('SDIGICommand', 'LoadMarginTrigger', 'LOADTRIGGER MARGIN /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS##EDITION#');
insert into mSystemInfo values ('SDIGICommand', 'LoadGuidelineTrigger', 'LOADTRIGGER GUIDELINE /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS##EDITION#');
insert into mSystemInfo values ('SDIGICommand', 'DuplicateDocument', 'DUPLICATEDOCUMENT /#SOURCEMEDIA#/#SOURCEMONTH#月#SOURCEDAY#日/#GENRE#/#PAGE##PROCESS##EDITION# /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##PROCESS##EDITION#');
insert into mSystemInfo values ('SDIGICommand', 'LoadAdvertTrigger', 'LOADTRIGGER ADVERT /#MEDIA#/#MONTH#月#DAY#日/#GENRE#/#PAGE##EDITION#');

commit;
