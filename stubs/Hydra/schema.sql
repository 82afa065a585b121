-- Server-side tables of the Hydra service stand-in; run on each new <database>.db.
CREATE TABLE projects (id TEXT PRIMARY KEY, description TEXT, remarks TEXT, outdoormodel TEXT, color TEXT, cap TEXT, m8 TEXT, cooling TEXT, heating TEXT, heating_10 TEXT, p1 TEXT, p2 TEXT, "owner" TEXT, ownername TEXT, ownertel TEXT, installer TEXT, customername TEXT, customertel TEXT, status TEXT, language TEXT, brand TEXT, version TEXT, country TEXT, type TEXT, os TEXT, date TEXT);
CREATE TABLE projectsdetail (id TEXT PRIMARY KEY, projectid TEXT, roomnr TEXT, description TEXT, remarks TEXT, indoormodel TEXT, "type" TEXT, power TEXT, cooling TEXT, heating_10 TEXT, cooling_nom TEXT, heating_nom TEXT, utr TEXT, status TEXT);
CREATE TABLE accounts (mail TEXT PRIMARY KEY, name TEXT, language TEXT);
