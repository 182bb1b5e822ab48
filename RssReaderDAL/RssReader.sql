CREATE TABLE [UserRssCatalog] (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    CatalogName TEXT,
    ParentID INTEGER,
    OrderInt INTEGER
);
CREATE TABLE [UserRssUrl] (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    RssUrl TEXT,
    ShowName TEXT,
    ParentID INTEGER,
    CreateTime DATETIME,
    OrderInt INTEGER
);
CREATE TABLE [UserRssArticle] (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    ArticleUrl TEXT,
    ArticleTitle TEXT,
    RssID INTEGER,
    CreateTime DATETIME,
    ArticleCreateTime DATETIME
);
