-- PELMERIO schema: Oracle DDL (CHAR, VARCHAR2, NUMBER, DATE) that MariaDB accepts in
-- sql_mode ORACLE,EMPTY_STRING_IS_NULL. 18 tables, no views, no sequences (the code makes new IDs with
-- nvl(max(x),0)+1). Reconstructed from the SQL in src/.
-- Codes (NewsID, MediaID, RegionID, SectionID, EditionID, PageID, StyleID, ColorID, ...) are text with
-- zero-padded digits: the code reads them with (string) casts and also does arithmetic on some (max+1,
-- to_number, Convert.ToInt32), which works on digit text.
-- Physical column order matters where the code inserts without a column list:
--   tAdvert (14 columns), mDevice (10 columns), mStyle (7 columns).

-- 1 newspaper (紙名)
create table mNewsName (
  NewsID        char(2)        not null,
  NewsName      varchar2(100),
  DeviceID      char(2),
  DateType      char(2),
  LockUser      varchar2(20),
  LockTime      date,
  LockAddr      varchar2(45),
  constraint pk_mNewsName primary key (NewsID)
);

-- 2 media (媒体)
create table mMedia (
  NewsID                   char(2)        not null,
  MediaID                  char(2)        not null,
  MediaName                varchar2(100),
  ListOrder                number(4),
  PressInterval            char(2),
  StageCount               number(2),
  ProcessCount             number(2),
  External2ID              varchar2(10),
  ExternalID               varchar2(10),
  NombrePathRight          varchar2(255),
  NombrePathLeft           varchar2(255),
  NombrePathSpread         varchar2(255),
  NombrePathHead           varchar2(255),
  NombrePathTail           varchar2(255),
  GuidelinePath            varchar2(255),
  BasisPathRightPage       varchar2(255),
  BasisPathLeftPage        varchar2(255),
  BasisPathSpreadA         varchar2(255),
  BasisPathSpreadB         varchar2(255),
  BasisPathSpreadC         varchar2(255),
  BasisPathHead            varchar2(255),
  BasisPathTail            varchar2(255),
  BasisPathBlanket         varchar2(255),
  CalendarType             char(2),
  MonthType                char(2),
  WeekType                 char(2),
  DayType                  char(2),
  MonthList                varchar2(40),
  WeekList                 varchar2(40),
  DayList                  varchar2(40),
  OutPutCommandPlane       varchar2(1000),
  OutPutCommandSpread      varchar2(1000),
  OutPutCommandPlaneColor  varchar2(1000),
  OutPutCommandSpreadColor varchar2(1000),
  PaperHeight              number(6,2),
  PaperWidth               number(6,2),
  PaperWidthSpread         number(6,2),
  MarginTop                number(6,2),
  MarginLeft               number(6,2),
  MarginLeftSpread         number(6,2),
  MarginBottom             number(6,2),
  MarginRight              number(6,2),
  MarginRightSpread        number(6,2),
  StageSpacing             number(6,2),
  SwitchGenreList          varchar2(200),
  LeftOffset               number(6),
  SpreadLeftOffset         number(6),
  SpreadWidth              number(6),
  BlanketWidth             number(6),
  SpreadRightOffset        number(6),
  BlanketOriginX           number(6),
  SpreadOriginX            number(6),
  constraint pk_mMedia primary key (NewsID, MediaID)
);

-- 3 region (地域)
create table mRegion (
  NewsID        char(2)        not null,
  MediaID       char(2)        not null,
  RegionID      char(2)        not null,
  RegionName    varchar2(100),
  RegionMark    varchar2(20),
  SubTitle      varchar2(100),
  CooPerater    varchar2(100),
  SeriesAdjust  number(5),
  DateAdjust    number(5),
  constraint pk_mRegion primary key (NewsID, MediaID, RegionID)
);

-- 4 page name / genre (面名); GenreID '000' = no own genre (page shared from ReferProcessID)
create table mGenre (
  NewsID            char(2)        not null,
  MediaID           char(2)        not null,
  GenreID           char(3)        not null,
  GenreName         varchar2(40),
  GenreFullName     varchar2(100),
  BasisPathRight    varchar2(255),
  BasisPathLeft     varchar2(255),
  BasisPathSpreadA  varchar2(255),
  BasisPathSpreadB  varchar2(255),
  BasisPathSpreadC  varchar2(255),
  BasisPathHead     varchar2(255),
  BasisPathTail     varchar2(255),
  NombrePathRight   varchar2(255),
  NombrePathLeft    varchar2(255),
  NombrePathSpread  varchar2(255),
  NombrePathHead    varchar2(255),
  NombrePathTail    varchar2(255),
  MarginTriggerPath varchar2(255),
  PDFFileID         varchar2(20),
  constraint pk_mGenre primary key (NewsID, MediaID, GenreID)
);

-- 5 page style; column order fixed by mMedia_edit's "insert into mStyle select ..." (7 columns)
create table mStyle (
  NewsID      char(2)        not null,
  MediaID     char(2)        not null,
  StyleID     char(2)        not null,
  StyleName   varchar2(40),
  IsDefault   char(1),
  ShortName   varchar2(20),
  ExternalID  varchar2(10),
  constraint pk_mStyle primary key (NewsID, MediaID, StyleID)
);

-- 6 colour, per newspaper
create table mColor (
  NewsID        char(2)        not null,
  ColorID       char(2)        not null,
  ColorName     varchar2(40),
  PlaneC        char(1),
  PlaneM        char(1),
  PlaneY        char(1),
  PlaneK        char(1),
  FileExtension varchar2(10),
  constraint pk_mColor primary key (NewsID, ColorID)
);

-- 7 page pattern header
create table mPatternName (
  NewsID       char(2)        not null,
  MediaID      char(2)        not null,
  PatternName  varchar2(40)   not null,
  ViewOrder    number(4),
  DayOfWeek    number(2),
  constraint pk_mPatternName primary key (NewsID, MediaID, PatternName)
);

-- 8 page pattern detail (one row per page x process)
create table mPattern (
  NewsID          char(2)        not null,
  MediaID         char(2)        not null,
  PatternName     varchar2(40)   not null,
  PageID          char(2)        not null,
  ProcessID       char(1)        not null,
  ReferProcessID  char(1),
  StyleID         char(2),
  ColorID         char(2),
  AdvertHeight    number(2),
  GenreID         char(3),
  constraint pk_mPattern primary key (NewsID, MediaID, PatternName, PageID, ProcessID)
);

-- 9 advert position (AdvertType '01' bottom, '02' inner; PageStyle '00' any, '01' normal, '02' spread)
create table mAdvertLocation (
  NewsID       char(2)        not null,
  MediaID      char(2)        not null,
  AdvertType   char(2)        not null,
  LocateID     char(2)        not null,
  LocateName   varchar2(40),
  ExternalID   varchar2(10),
  Stages       number(2),
  LocateLeft   number(6),
  LocateTop    number(6),
  FrameTop     number(6),
  FrameHeight  number(6),
  PageStyle    char(2),
  constraint pk_mAdvertLocation primary key (NewsID, MediaID, AdvertType, LocateID)
);

-- 10 default adverts per genre (read only in this code base)
create table mAdvertPattern (
  NewsID      char(2)        not null,
  MediaID     char(2)        not null,
  GenreID     char(3)        not null,
  AdvertType  char(2)        not null,
  LocateID    char(2)        not null,
  ColorID     char(2),
  constraint pk_mAdvertPattern primary key (NewsID, MediaID, GenreID, AdvertType, LocateID)
);

-- 11 INI-style settings
create table mSystemInfo (
  SectionName  varchar2(30)   not null,
  EntryName    varchar2(30)   not null,
  ValueString  varchar2(1000),
  constraint pk_mSystemInfo primary key (SectionName, EntryName)
);

-- 12 login users; Can* flags '0'/'1'
create table mUsers (
  UserID               varchar2(20)   not null,
  UserName             varchar2(40),
  Password             varchar2(20),
  Remark               varchar2(200),
  CanBuildPage         char(1),
  CanMakeMount         char(1),
  CanOutput            char(1),
  CanEditNotice        char(1),
  CanViewSchedule      char(1),
  CanViewOutputStatus  char(1),
  CanViewServiceLog    char(1),
  CanFixBuildedPage    char(1),
  CanReoutput          char(1),
  CanEditMaster        char(1),
  CanEditUser          char(1),
  CanOmitAdvert        char(1),
  constraint pk_mUsers primary key (UserID)
);

-- 13 output device / FTP settings; column order fixed by "insert into mDevice values (...)" (10 columns)
create table mDevice (
  NewsID       char(2)        not null,
  DeviceID     char(2)        not null,
  DeviceName   varchar2(40),
  SendQueue    varchar2(255),
  FTPServer    varchar2(100),
  UserID       varchar2(40),
  Password     varchar2(40),
  FolderColor  varchar2(255),
  FolderMono   varchar2(255),
  FolderSpot   varchar2(255),
  constraint pk_mDevice primary key (NewsID, DeviceID)
);

-- 14 issue schedule. The four INSERTs that create schedules give no RegionID, the region-aware pages filter
-- on it: RegionID defaults to '01' (Constants.IDS_REGIONID) so both kinds of page see the same rows.
create table tSchedule (
  NewsID        char(2)        not null,
  MediaID       char(2)        not null,
  RegionID      char(2)        default '01' not null,
  NewsDate      date           not null,
  SectionID     char(2)        not null,
  EditionID     char(2)        not null,
  SeriesID      varchar2(10),
  FixedID       char(1),
  SendStatus    char(1),
  SendTime      date,
  PressName     varchar2(100),
  VolumeNumber  varchar2(10),
  IssueNumber   varchar2(10),
  LockUser      varchar2(20),
  LockTime      date,
  LockAddr      varchar2(45),
  constraint pk_tSchedule primary key (NewsID, MediaID, RegionID, NewsDate, SectionID, EditionID)
);

-- 15 page layout, one row per page x process. No primary key: DuplicateUpdate copies pages without
-- ProcessID (so ProcessID stays NULL there) and PageEntry inserts without RegionID (default '01').
create table tPages (
  NewsID           char(2)        not null,
  MediaID          char(2)        not null,
  RegionID         char(2)        default '01',
  NewsDate         date           not null,
  SectionID        char(2)        not null,
  EditionID        char(2)        not null,
  PageID           char(2),
  ProcessID        char(1),
  ReferProcessID   char(1),
  GenreID          char(3),
  StyleID          char(2),
  ColorID          char(2),
  AdvertHeight     number(2),
  Stages           number(2),
  LockUser         varchar2(20),
  LockTime         date,
  LockAddr         varchar2(45),
  BuildBasis       char(1),
  BuildBasisTime   date,
  CTPOutStatK      char(1),
  CTPOutStatC      char(1),
  CTPOutStatM      char(1),
  CTPOutStatY      char(1),
  CTPOutTimeK      date,
  CTPOutTimeC      date,
  CTPOutTimeM      date,
  CTPOutTimeY      date,
  SourceEditionID  char(2),
  PDFOutStat       char(1),
  PDFOutTime       date
);
create index ix_tPages_key on tPages (NewsID, MediaID, NewsDate, SectionID, EditionID, PageID, ProcessID);

-- 16 adverts on a page; column order fixed by "insert into tAdvert values (...)" and
-- "insert into tAdvert select ..." (14 columns). No primary key: AdvertEntryEx's insert ... select joins
-- mAdvertPattern to every tPages row of the genre (one per process), which can repeat a position.
create table tAdvert (
  NewsID      char(2)        not null,
  MediaID     char(2)        not null,
  RegionID    char(2),
  NewsDate    date           not null,
  SectionID   char(2)        not null,
  EditionID   char(2)        not null,
  PageID      char(2),
  AdvertType  char(2),
  LocateID    char(2),
  ColorID     char(2),
  FileName    varchar2(100),
  OwnerName   varchar2(100),
  Remark      varchar2(200),
  GenreID     char(3)
);
create index ix_tAdvert_key on tAdvert (NewsID, MediaID, RegionID, NewsDate, SectionID, EditionID, PageID);

-- 17 daily notice
create table tNotice (
  NewsDate     date           not null,
  NoticeValue  varchar2(4000),
  LockUser     varchar2(20),
  LockTime     date,
  LockAddr     varchar2(45)
);
create index ix_tNotice_date on tNotice (NewsDate);

-- 18 service / batch log (read with t1.*; the columns past ResultString are not referenced by the code)
create table tServiceLog (
  NewsID        char(2),
  MediaID       char(2),
  LogTime       date,
  LogType       varchar2(10),
  ResultString  varchar2(100),
  Message       varchar2(1000)
);
create index ix_tServiceLog_time on tServiceLog (LogTime);
